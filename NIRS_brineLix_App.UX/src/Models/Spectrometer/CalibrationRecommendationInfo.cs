/*
 * Read-only record of a connected spectrometer, a flag saying whether calibration is recommended,
 * and a lead time. The constructor stores the three values without checks.
 */
using System;
using NIRS_brineLix_App.Models.Spectrometer;

namespace NIRS_brineLix_App.UX.Models.Spectrometer
{
    public class CalibrationRecommendationInfo
    {
        public CalibrationRecommendationInfo(ConnectedSpectrometer connectedSpectrometer, bool isCalibrationRecommended, TimeSpan leadTime)
        {
            ConnectedSpectrometer = connectedSpectrometer;
            IsCalibrationRecommended = isCalibrationRecommended;
            LeadTime = leadTime;
        }

        public ConnectedSpectrometer ConnectedSpectrometer { get; }
        public bool IsCalibrationRecommended { get; }
        public TimeSpan LeadTime { get; }
    }
}
