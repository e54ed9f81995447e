/*
 * Defines what a connected spectrometer offers: device events, observable status streams, and
 * async operations for initialization, settings, firmware, measurement and calibration. Equality
 * passes through KnownSpectrometer down to Spectrometer, so two connected spectrometers are equal
 * when their HardwareInfo is equal, regardless of status or connection.
 */
using System;
using System.Threading.Tasks;
using NIRS_brineLix_App.Events.Hardware;
using NIRS_brineLix_App.Models.Firmware;
using NIRS_brineLix_App.Models.Hardware;
using NIRS_brineLix_App.Models.Measurement;
using NIRS_brineLix_App.Models.Observable;
using NIRS_brineLix_App.Models.Spectrometer.Calibration;
using NIRS_brineLix_App.Models.Spectrometer.Status;

namespace NIRS_brineLix_App.Models.Spectrometer
{
    public abstract class ConnectedSpectrometer : KnownSpectrometer, IEquatable<ConnectedSpectrometer>
    {
        public abstract event EventHandler ButtonPressed;
        public abstract event EventHandler<HardwareErrorEventArgs> ErrorOccurred;
        public abstract event EventHandler Disconnected;

        public abstract IObservableState<SpectrometerStatus> Status { get; }
        public abstract bool CanPerformAction { get; }
        public abstract IObservableState<BatteryStatus> BatteryStatus { get; }
        public abstract IObservableState<CalibrationStatus> CalibrationStatus { get; }
        public abstract IObservableState<HardwareStatus> HardwareStatus { get; }
        public abstract IObservableState<HardwareSettings> HardwareSettings { get; }

        public abstract Task Initialize();
        public abstract Task RequestSettingsChange(HardwareSettingsChangeRequest changeRequest);
        public abstract IObservable<FirmwareUpdateProgress> UpdateFirmware(Firmware.Firmware firmware);
        public abstract Task<MeasurementResult> Measure();
        public abstract ICalibrator TriggerCalibration();
        public abstract void Disconnect();

        #region Equality

        /// <summary>
        /// No fields of this level take part; the comparison falls through to the HardwareInfo
        /// check in Spectrometer.
        /// </summary>
        public bool Equals(ConnectedSpectrometer other)
        {
            return base.Equals(other);
        }

        public override bool Equals(object obj)
        {
            return base.Equals(obj);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        /// <summary>
        /// Resolves to the static object.Equals. It returns true for the same reference and false
        /// when exactly one side is null; otherwise it calls the virtual Equals on the left
        /// operand.
        /// </summary>
        public static bool operator ==(ConnectedSpectrometer left, ConnectedSpectrometer right)
        {
            return Equals(left, right);
        }

        public static bool operator !=(ConnectedSpectrometer left, ConnectedSpectrometer right)
        {
            return !Equals(left, right);
        }

        #endregion
    }
}
