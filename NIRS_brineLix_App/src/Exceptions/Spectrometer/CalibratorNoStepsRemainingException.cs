/*
 * Signals that a calibrator has no calibration steps left, fixed to APP2004 with no inner
 * exception or arguments.
 */
using NIRS_brineLix_App.Models.Error;

namespace NIRS_brineLix_App.Exceptions.Spectrometer
{
    public class CalibratorNoStepsRemainingException : ErrorException
    {
        public CalibratorNoStepsRemainingException()
            : base(ErrorIdentifier.APP2004_Spektrometer_NoCalibrationStepsRemaining)
        {
        }
    }
}
