#region Namespaces

using System;
using NIRS_brinelix_HAL.Base.Models.Errors;

#endregion

namespace NIRS_brinelix_HAL.Base
{
    /// <summary>
    /// Exception concerning possible errors in communication while waiting for a specific response from a device.
    /// </summary>
    public class ResponseMismatchException : HalException
    {
        public string Command { get; }
        public string Response { get; }

        /// <summary>
        /// Holds both the command sent and the reply received, so the mismatch can be shown. The
        /// constructor takes the response before the command.
        /// </summary>
        public ResponseMismatchException(string message, string response, string command) : base(message,
            Models.Errors.HalError.HalErrorCode.HAL4010_CommunicationResponseMismatch)
        {
            Response = response;
            Command = command;
        }
    }
}
