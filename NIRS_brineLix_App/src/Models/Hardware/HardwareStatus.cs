/*
 * Captures device state at a timestamp: calibration, readiness, battery level and warning, and
 * signal strength. Unknown builds a new placeholder on every read, with a default timestamp, false
 * flags and NaN readings. GetDisplayStatus turns every public instance property into a
 * name-to-text map.
 */
using System;
using System.Collections.Generic;
using System.Reflection;

namespace NIRS_brineLix_App.Models.Hardware
{
    public class HardwareStatus
    {
        public static HardwareStatus Unknown => new HardwareStatus(
            default(DateTimeOffset), false, false, float.NaN, false, float.NaN
        );

        public HardwareStatus(DateTimeOffset timestamp,
                              bool isCalibrated, bool isReady,
                              float battery, bool batteryEmptyWarning, float signalStrength)
        {
            Timestamp = timestamp;
            IsCalibrated = isCalibrated;
            IsReady = isReady;
            Battery = battery;
            BatteryEmptyWarning = batteryEmptyWarning;
            SignalStrength = signalStrength;
        }

        public DateTimeOffset Timestamp { get; }

        public bool IsCalibrated { get; }

        public bool IsReady { get; }

        public float Battery { get; }

        public bool BatteryEmptyWarning { get; }

        public float SignalStrength { get; }

        public virtual Dictionary<string, string> GetDisplayStatus()
        {
            var displayStatus = new Dictionary<string, string>();
            // Uses the runtime type, so a subclass's extra public properties are included too.
            // Floats such as NaN appear as their ToString text.
            foreach (var property in GetType().GetProperties(BindingFlags.Public | BindingFlags.Instance))
            {
                var name = property.Name;
                var value = property.GetValue(this)?.ToString();

                displayStatus.Add(name, value);
            }
            return displayStatus;
        }
    }
}
