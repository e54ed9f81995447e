using System;
using System.Collections.Generic;
using NIRS_brinelix_HAL.Base.Models.Errors;
using NIRS_brinelix_HAL.Devices;

namespace NIRS_brinelix_HAL.Devices
{
    /// <summary>
    /// HAL Error event arguments
    /// </summary>
    public class HalErrorEventArgs : EventArgs
    {
        /// <summary>
        /// HAL Error Codes.
        /// </summary>
        public HalError ErrorCode;

        /// <summary>
        /// ctor
        /// </summary>
        /// <param name="errorCode"></param>
        public HalErrorEventArgs(HalError errorCode)
        {
            // ErrorCode is a public field, so a handler can overwrite it and later handlers see
            // the change; the derived argument classes only pass through here.
            ErrorCode = errorCode;
        }

        /// <summary>
        /// Builds the HalError from a code and its handling instructions.
        /// </summary>
        public HalErrorEventArgs(HalError.HalErrorCode halErrorCode, List<ErrorHandlingInstruction> errorHandlingInstructions)
            : this(new HalError(halErrorCode, errorHandlingInstructions))
        {
        }
    }
}

namespace NIRS_brinelix_HAL.Base.Events
{
    /// <summary>
    /// Contains information about some generic error.
    /// </summary>
    public class GenericErrorEventArgs : HalErrorEventArgs
    {
        /// <summary>
        /// ctor
        /// </summary>
        /// <param name="errorCode"></param>
        public GenericErrorEventArgs(HalError errorCode)
            : base(errorCode)
        {
        }
    }
}
