/*
 * Raised when the calibrator's state does not match what was expected, under APP2003. The
 * CalibratorStatusMismatch describing the difference is exposed as StatusMismatch and copied into
 * the given log properties by Populate.
 */
using NIRS_brineLix_App.Models.Error;
using NIRS_brineLix_App.Models.Logging;
using NIRS_brineLix_App.Models.Spectrometer.Calibration;

namespace NIRS_brineLix_App.Exceptions.Spectrometer
{
    public class CalibratorStatusException : ErrorException, ILogPropertiesPopulator
    {
        public CalibratorStatusException(CalibratorStatusMismatch statusMismatch)
            : this (statusMismatch, null)
        {
        }

        public CalibratorStatusException(CalibratorStatusMismatch statusMismatch, System.Exception innerException)
            : base(ErrorIdentifier.APP2003_Spektrometer_InvalidCalibratorState, innerException)
        {
            // Runs after the base constructor, which takes nothing from the mismatch, so this is
            // the first use of the argument.
            Preconditions.ThrowIfNull(statusMismatch, nameof(statusMismatch));

            StatusMismatch = statusMismatch;
        }

        public CalibratorStatusMismatch StatusMismatch { get; }

        public void Populate(LogProperties logProperties)
        {
            logProperties.AddCalibratorStatusMismatch(StatusMismatch);
        }
    }
}
