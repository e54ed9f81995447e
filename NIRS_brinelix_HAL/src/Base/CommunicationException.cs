#region Namespaces

using System;

#endregion

namespace NIRS_brinelix_HAL.Base
{
    /// <summary>
    /// Exception concreting errors, encountered while communicating with device
    /// </summary>
    public class CommunicationException : HalException
    {
        
        /// <summary>
        /// Constructor CommunicationException taking message
        /// Sets Instruction to cancel the action and show a message
        /// </summary>
        /// <param name="message"></param>
        /// <param name="halErrorCode"></param>
        /// <param name="innerException"></param>
        public CommunicationException(string message, Models.Errors.HalError.HalErrorCode halErrorCode = Models.Errors.HalError.HalErrorCode.HAL4000_CommunicationGenericError, Exception innerException = null) : base(message, halErrorCode, Models.Errors.ErrorHandlingInstructions.CancelActionAndShowMessage, innerException)
        {

        }

        /// <summary>
        /// Constructor CommunicationException taking message and HalError
        /// </summary>
        /// <param name="message"></param>
        /// <param name="halError"></param>
        /// <param name="innerException"></param>
        public CommunicationException(string message, Models.Errors.HalError halError, Exception innerException = null) : base(message, halError, innerException)
        {
            
        }


    }
}
