/*
 * Defines two event payloads: one carries the connected spectrometer that became active, the other
 * the information behind a calibration recommendation. Neither checks its argument, so a null
 * value passes through to handlers unchanged.
 */
using NIRS_brineLix_App.Models.Spectrometer;

namespace NIRS_brineLix_App.UX.Events.Spectrometer
{
    public class ActiveSpectrometerChangedEventArgs : System.EventArgs
    {
        public ActiveSpectrometerChangedEventArgs(ConnectedSpectrometer activeSpectrometer)
        {
            ActiveSpectrometer = activeSpectrometer;
        }

        public ConnectedSpectrometer ActiveSpectrometer { get; }
    }

    public class CalibrationRecommendedEventArgs : System.EventArgs
    {
        public CalibrationRecommendedEventArgs(UX.Models.Spectrometer.CalibrationRecommendationInfo calibrationRecommendationInfo)
        {
            CalibrationRecommendationInfo = calibrationRecommendationInfo;
        }

        public UX.Models.Spectrometer.CalibrationRecommendationInfo CalibrationRecommendationInfo { get; }
    }
}
