using System.Collections.Generic;
using NIRS_brinelix_HAL.Base.Models.Errors;

namespace NIRS_brinelix_HAL.Devices
{
    /// <summary>
    /// EventArgs for Errors from Hal
    /// </summary>
    public class HalErrorEventArgs
    {
        public HalError ErrorCode { get; }
        
        /// <summary>
        /// Constructor for HalErrorEventArgs
        /// 
        /// Error Codes are listed in HalError
        /// 
        /// </summary>
        /// <param name="halErrorCode"></param>
        /// <param name="errorHandlingInstructions"></param>
        public HalErrorEventArgs(HalError.HalErrorCode halErrorCode, List<ErrorHandlingInstruction> errorHandlingInstructions)
        {
            // A new HalError is always built here, so callers need not create one for a bare code.
            ErrorCode = new HalError(halErrorCode, errorHandlingInstructions);
        }

        /// <summary>
        /// Stores the given HalError unchanged; a null argument stays null in ErrorCode.
        /// </summary>
        public HalErrorEventArgs(HalError errorCode)
        {
            ErrorCode = errorCode;
        }
    }
}
