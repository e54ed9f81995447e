/*
 * Captures one measurement: the serial number and calibration times from the DeviceState, the
 * wavelength axis, and either the raw amplitudes or amplitudes corrected against the stored
 * reference and open-port calibrations.
 */
using NIRS_brinelix_HAL.Base.Logging;
using NIRS_brinelix_HAL.Base.Models.Spectra;
using NIRS_brinelix_HAL.Device.NIRone;
using System;
using System.Collections.ObjectModel;

namespace NIRS_brinelix_HAL.Device.NIRone
{
    public class SpectraMeasurement
    {
        public string Serial { get; private set; }
        public string SpectralVersion { get; private set; }
        public DateTime Timestamp { get; private set; }
        public DateTime TimestampCalRef { get; private set;}
        public DateTime TimestampCalOpenPort {get; private set; }
        public ReadOnlyCollection<float> Wavelength { get; private set; }
        public ReadOnlyCollection<float> Amplitudes { get; private set; }

        public SpectraMeasurement(ReadOnlyCollection<float> currentAmplitudes, DeviceState deviceState, bool calculateSpectrum, string spectralVersion)
        {
            this.Serial = deviceState._myDeviceInfo.SerialNumber;
            this.SpectralVersion = spectralVersion;
            this.Timestamp = DateTime.UtcNow;
            // The stored Unix seconds are turned into DateTimes with a zero UTC offset. A state
            // that was never calibrated holds 0, which yields the Unix epoch.
            this.TimestampCalRef = DateTimeOffset.FromUnixTimeSeconds(deviceState.TimestampCalRef).DateTime;
            this.TimestampCalOpenPort = DateTimeOffset.FromUnixTimeSeconds(deviceState.TimestampCalOpenPort).DateTime;

            // Wraps the state's wavelength list without copying it. That list is null until
            // SetDeviceInfo has run, and in that case the constructor throws.
            Wavelength = new ReadOnlyCollection<float>(deviceState.Wavelengths);
            
            // reflectance
            if (calculateSpectrum)
            {
                try
                {
                    // Any exception from the correction is logged and leaves an empty amplitude
                    // list instead of propagating.
                    Amplitudes = BasicSpectrum.ReferenceAndDarkCorrection(currentAmplitudes, deviceState.RefCalMeasurement, deviceState.OpenPortCalMeasurement);
                }
                catch
                {
                    Logger.Instance.LogDebug("Failure: Crash while calculating spectrum");
                    Amplitudes = new ReadOnlyCollection<float>(new float[0]);
                }
            }
            else
            {
                // Without correction, the incoming amplitudes are wrapped again unchanged.
                Amplitudes = new ReadOnlyCollection<float>(currentAmplitudes);
            }
        }
    }
}
