/*
 * Holds the calibrator status handed to handlers when it changes. Unlike the other event payloads
 * here, this class does not derive from EventArgs.
 */
using NIRS_brineLix_App.Models.Spectrometer.Calibration;

namespace NIRS_brineLix_App.UX.Events.Calibration
{
    public class CalibratorStatusUpdatedEventArgs
    {
        public CalibratorStatusUpdatedEventArgs(CalibratorStatus spectrometerCalibratorStatus)
        {
            SpectrometerCalibratorStatus = spectrometerCalibratorStatus;
        }

        public CalibratorStatus SpectrometerCalibratorStatus { get; }
    }
}
