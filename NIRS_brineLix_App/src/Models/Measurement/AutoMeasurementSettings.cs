/*
 * Holds the timing of an automatic measurement run in seconds and turns it into an
 * AutomationSettings. The setters validate each value as it is assigned: start delay and total
 * duration accept zero or more, and the interval must be positive.
 */
using NIRS_brineLix_App.Models.Automation;
using System;

namespace NIRS_brineLix_App.Models.Measurement
{
    public class AutoMeasurementSettings
    {
        private int _startDelayInSeconds;
        private int _measurementIntervalInSeconds;
        private int _totalDurationInSeconds;

        public int StartDelayInSeconds
        {
            get
            {
                return _startDelayInSeconds;
            }
            set
            {
                Preconditions.ThrowIfIntIsNegative(value, nameof(StartDelayInSeconds));
                _startDelayInSeconds = value;
            }
        }

        public int MeasurementIntervalInSeconds
        {
            get
            {
                return _measurementIntervalInSeconds;
            }
            set
            {
                Preconditions.ThrowIfIntIsNonPositive(value, nameof(MeasurementIntervalInSeconds));
                _measurementIntervalInSeconds = value;
            }
        }

        public int TotalDurationInSeconds
        {
            get
            {
                return _totalDurationInSeconds;
            }
            set
            {
                Preconditions.ThrowIfIntIsNegative(value, nameof(TotalDurationInSeconds));
                _totalDurationInSeconds = value;
            }
        }

        /// <summary>
        /// The first argument counts measurements as duration divided by interval plus one, and
        /// integer division truncates: 60 s at a 10 s interval gives 7, and 65 s also gives 7. Set
        /// the interval before calling, because its field defaults to zero and the division would
        /// then throw.
        /// </summary>
        public AutomationSettings ToAutomationSettings()
        {
            return new AutomationSettings(TotalDurationInSeconds / MeasurementIntervalInSeconds + 1, TimeSpan.FromSeconds(StartDelayInSeconds), TimeSpan.FromSeconds(MeasurementIntervalInSeconds));
        }
    }
}
