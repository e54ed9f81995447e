/*
 * Exception for invalid calibration data; the thrower supplies the ErrorIdentifier, and its text
 * becomes the exception message.
 */
using NIRS_brineLix_App.Models.Error;

namespace NIRS_brineLix_App.Exceptions.Calibration
{
    public class CalibrationDataInvalidException : ErrorException
    {
        public CalibrationDataInvalidException(ErrorIdentifier identifier) : base(identifier)
        {
        }
    }
}
