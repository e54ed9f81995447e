/*
 * Error event arguments for connection failures; they add no data, so the type itself tells
 * handlers the error came from connecting.
 */
#region Namespaces

using System.Collections.Generic;
using NIRS_brinelix_HAL.Base;
using NIRS_brinelix_HAL.Base.Models.Errors;

#endregion

namespace NIRS_brinelix_HAL.Devices
{
    public class ConnectionErrorEventArgs : HalErrorEventArgs
    {
        public ConnectionErrorEventArgs(HalError errorCode) : base(errorCode)
        {
        }

        public ConnectionErrorEventArgs(HalError.HalErrorCode errorCode,
            List<ErrorHandlingInstruction> errorHandlingInstructions) : base(errorCode, errorHandlingInstructions)
        {
        }
    }
}
