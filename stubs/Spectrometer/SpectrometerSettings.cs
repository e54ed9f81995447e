// Stands in for the triNIRS D01 device: the settings of the simulated spectrometer.
using System;
using System.IO;

namespace Spectrometer
{
    /// <summary>
    /// Identity, firmware and spectrum file of the simulated device, read from the environment.
    /// </summary>
    public class SpectrometerSettings
    {
        /// <summary>Device id answered to gdid (10 characters fill the frame's id field).</summary>
        public string DeviceId { get; set; } = "SIMD010001";

        /// <summary>Serial: 24 hex digits, the key the frame payload is encrypted with.</summary>
        public string Serial { get; set; } = "5A1C0D3E77B24F9186C3A0E1";

        public string FirmwareVersion { get; set; } = "1.7.24";

        /// <summary>Text file with one "wavelength value" pair a line (nm, reflectance).</summary>
        public string SpectrumFile { get; set; } = Path.Combine(AppContext.BaseDirectory, "sample_spectrum.txt");

        /// <summary>NIRS_SPECTROMETER_ID, NIRS_SPECTROMETER_SERIAL, NIRS_SPECTROMETER_FIRMWARE, NIRS_SPECTRUM_FILE.</summary>
        public static SpectrometerSettings FromEnvironment()
        {
            var settings = new SpectrometerSettings();
            settings.DeviceId = Environment.GetEnvironmentVariable("NIRS_SPECTROMETER_ID") ?? settings.DeviceId;
            settings.Serial = Environment.GetEnvironmentVariable("NIRS_SPECTROMETER_SERIAL") ?? settings.Serial;
            settings.FirmwareVersion = Environment.GetEnvironmentVariable("NIRS_SPECTROMETER_FIRMWARE") ?? settings.FirmwareVersion;
            settings.SpectrumFile = Environment.GetEnvironmentVariable("NIRS_SPECTRUM_FILE") ?? settings.SpectrumFile;
            return settings;
        }
    }
}
