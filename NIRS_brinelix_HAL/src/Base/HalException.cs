using NIRS_brinelix_HAL.Base.Models.Errors;

namespace NIRS_brinelix_HAL.Base
{
    /// <summary>
    /// The HalException is issued when an error inside the HalAPI occurs.
    /// If calibration functions are called, inherited class CalibrationException is throw instead.
    /// If communication errors occur, the inherited CommunicationException will be thrown.
    /// There are several derived exception that describe certain device errors.
    ///
    /// HalException errors are devided into four groups:
    /// HAL4xxx => errors that occured during Communcication with a device
    /// HAL3xxx => error that device sent, so error is inside a device
    /// HAL2xxx => error about calibration
    /// HAL1xxx => internal HalAPI errors
    /// </summary>
    public class HalException : System.Exception
    {
        /// <summary>
        /// Holds the code and the queued handling instructions.
        /// </summary>
        public HalError HalError { get; }

        public HalError.HalErrorCode Code => HalError.ErrorId;
        public ErrorHandlingInstructions Instruction
        {
            get
            {
                // Only the first queued instruction is exposed. With none queued, it falls back to
                // cancelling and showing a message.
                if (HalError.ErrorHandlingInstructions.Count > 0)
                    return HalError.ErrorHandlingInstructions.Peek().ErrorHandlingInstructions;
                return ErrorHandlingInstructions.CancelActionAndShowMessage;
            }
        }
        

        public HalException(string message, HalError.HalErrorCode code,
            ErrorHandlingInstructions instruction = ErrorHandlingInstructions.CancelActionAndShowMessage,
            System.Exception innerException = null)
            : base(message, innerException)
        {
            // Convenience constructor that wraps a single instruction into a new HalError.
            HalError = new HalError(code, new ErrorHandlingInstruction(instruction));
        }

        public HalException(string message, HalError halError,System.Exception innerException = null) : base(message, innerException)
        {
            HalError = halError;
        }
    }
}
