/*
 * Firmware error whose ErrorIdentifier is chosen by the thrower and becomes the exception message.
 */
using NIRS_brineLix_App.Models.Error;
using NIRS_brineLix_App.Models.Logging;

namespace NIRS_brineLix_App.Exceptions.Firmware
{
    public class FirmwareException : ErrorException
    {
        public FirmwareException(ErrorIdentifier errorIdentifier) : base(errorIdentifier)
        {
        }
    }
}
