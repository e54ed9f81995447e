/*
 * Captures a spectrometer's calibration state from calibration data at construction: whether it
 * succeeded, when, whether it was offline, its offline identifier and its data id. An offline
 * calibration can later be switched to online through SetToOnline, which updates the data id and
 * notifies the callback given at construction.
 */
using System;
using LiteDB;

namespace NIRS_brineLix_App.Models.Spectrometer.Status
{
    public class CalibrationStatus
    {
        /// <summary>
        /// Returns a new instance on each read, with every flag false and no time, so callers never
        /// share one object.
        /// </summary>
        public static CalibrationStatus NotCalibrated => new CalibrationStatus();

        private readonly Action<CalibrationStatus> _onChangedToOnlineCalibration;

        public CalibrationStatus()
        {
        }


        public CalibrationStatus(Models.Calibration.CalibrationData calibrationData, Action<CalibrationStatus> onChangedToOnlineCalibration)
        {
            Preconditions.ThrowIfNull(calibrationData, nameof(calibrationData));

            IsCalibrated = calibrationData.IsSuccessfulCalibration;
            // The time is taken when this object is built, not from the data, and is null for a
            // failed calibration.
            CalibrationTime = calibrationData.IsSuccessfulCalibration ? DateTimeOffset.Now : (DateTimeOffset?) null;
            IsOfflineCalibration = calibrationData.IsOfflineCalibration;
            OfflineCalibrationIdentifier = calibrationData.OfflineIdentifier;
            CalibrationDataId = calibrationData.Id;

            _onChangedToOnlineCalibration = onChangedToOnlineCalibration;
        }

        public bool IsCalibrated { get; }

        public DateTimeOffset? CalibrationTime { get; }

        public bool IsOfflineCalibration { get; private set; }

        public Guid? OfflineCalibrationIdentifier { get; private set; }

        public int CalibrationDataId { get; private set; }


        public void SetToOnline(int calibrationDataId)
        {
            // Does nothing once online, so the callback fires at most once per instance; the
            // offline identifier is kept.
            if (IsOfflineCalibration)
            {
                IsOfflineCalibration = false;
                CalibrationDataId = calibrationDataId;

                // The callback may be null, and then only the fields change.
                _onChangedToOnlineCalibration?.Invoke(this);
            }
        }
    }
}
