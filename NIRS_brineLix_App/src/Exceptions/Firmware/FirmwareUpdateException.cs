/*
 * Firmware update error; the thrower supplies the ErrorIdentifier, and its text is the exception
 * message.
 */
using NIRS_brineLix_App.Models.Error;
using NIRS_brineLix_App.Models.Logging;

namespace NIRS_brineLix_App.Exceptions.Firmware
{
    public class FirmwareUpdateException : ErrorException
    {
        public FirmwareUpdateException(ErrorIdentifier errorIdentifier) : base(errorIdentifier)
        {
        }
    }
}
