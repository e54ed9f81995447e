/*
 * Adapts a HAL device status into the app's hardware status. It passes the device's calibration,
 * readiness, battery and signal values to the base, converts its seconds timestamp to local time,
 * and exposes the device's own display properties as name/value pairs.
 */
using System;
using NIRS_brineLix_App.Models.Hardware;
using NIRS_brineLix_App.Models.Time;
using NIRS_brinelix_HAL.Base.Models;

namespace NIRS_brineLix_App.Adapter.HAL.Hardware
{
    internal class ExtendedHardwareStatus : HardwareStatus
    {
        private readonly DeviceStatus _deviceStatus;

        public ExtendedHardwareStatus(DeviceStatus deviceStatus)
            : base(LocalDateTimeOffset(deviceStatus.Timestamp), deviceStatus.CalibrationIsSuccessful, deviceStatus.DeviceReady,
                deviceStatus.BatteryLevel, deviceStatus.BatteryEmptyError, deviceStatus.ReceivedSignalStrengthIndicator)
        {
            Preconditions.ThrowIfNull(deviceStatus, nameof(deviceStatus));

            _deviceStatus = deviceStatus;
        }

        /// <summary>
        /// Reads the raw value as a seconds timestamp and converts it to a local-offset
        /// DateTimeOffset. It is static because it runs inside the base constructor call, before
        /// any instance state exists.
        /// </summary>
        private static DateTimeOffset LocalDateTimeOffset(long timestamp) =>
            new SecondsTimestampConverter(timestamp).ToLocalDateTimeOffset();

        public override System.Collections.Generic.Dictionary<string, string> GetDisplayStatus()
        {
            var status = new System.Collections.Generic.Dictionary<string, string>();

            foreach (var property in _deviceStatus.GetDisplayProperties())
            {
                var name = _deviceStatus.GetDisplayName(property);
                var value = _deviceStatus.GetFormated(property);
                // Dictionary.Add throws ArgumentException if two properties share a display name.
                status.Add(name, value);
            }

            return status;
        }
    }
}
