using NIRS_brineLix_Framework.Exceptions;
using NIRS_brineLix_Framework.Models.Helpers;
using System;
using System.Collections.Generic;
using System.Linq;

namespace NIRS_brineLix_Framework.Models.Measurements.MeasurementDataTypes
{
    /// <summary>
    /// Typed view of one 944-byte measurement frame. Multi-byte fields are read with BitConverter,
    /// so they follow the host byte order.
    /// </summary>
    public class MeasurementDataBrinelix2 : IRawMeasurement, IInitFromByteArray
    {
        #region Properties

        public List<int> Amplitudes { get; set; } = new List<int>();

        public int MessageId { get; set; }

        public int Length { get; set; }

        /// <summary> reserved metadata field - all 0 </summary>
        public int UserId { get; set; }

        public int HardwareFeatures { get; set; }

        public int HardwareId { get; set; }

        public int MeasurementHashVersion { get; set; }

        /// <summary> Reserved data, 6 bytes </summary>
        public List<byte> Reserved1 { get; } = new List<byte>();

        /// <summary>
        /// id
        /// </summary>
        public string DeviceId { get; set; }

        /// <summary> in milliseconds </summary>
        public int Timestamp { get; set; }

        /// <summary> in milliseconds (time since NIRS was switched on) </summary>
        public int TimestampCalData { get; set; }

        /// <summary> 1/100 deg C (-32000 if not available) </summary>
        public int Temperature { get; set; }

        /// <summary>  1/100 percent (-32000 if not available) </summary>
        public int Humidity { get; set; }

        /// <summary> Hz </summary>
        public int SamplingFrequency { get; set; }

        /// <summary> Hz </summary>
        public int ModulationFrequency { get; set; }

        public int DftLength { get; set; }

        /// <summary> 1/100 deg C </summary>
        public int TecTemperature { get; set; }

        /// <summary> invalid if FPGA error (if bit 1 is set) -> see byte description! </summary>
        public uint Flags { get; set; }

        /// <summary>
        /// True only when both bit 0 and bit 1 are set. Raw amplitudes skip the open-port baseline
        /// step in CorrectOpenPort.
        /// </summary>
        public bool AreRawAmplitudes => (this.Flags & 3) == 3;

        /// <summary>
        /// True only when both bit 1 and bit 2 are set. Such measurements skip the wavelength
        /// calibration check.
        /// </summary>
        public bool IsDarkResistanceMeasurement => (this.Flags & 6) == 6;

        /// <summary> value of maximum possible amplitude used for scaling of amplitudes </summary>
        public double MaxAmplitude { get; set; }

        /// <summary> 0 - longpass, 1 - bandpass global calibration </summary>
        public int WavelengthFlags { get; set; }

        /// <summary> firmware version, 4 bytes </summary>
        public List<int> FirmwareVersion { get; } = new List<int>();

        /// <summary>
        /// Polynomial coefficients in ascending order (index 0 is the constant term), evaluated per
        /// pixel index by GetWavelength.
        /// </summary>
        public List<double> WavelengthCalibration { get; set; } = new List<double>();

        /// <summary> 8 bytes status flag field </summary>
        public ulong StatusBits { get; set; }

        /// <summary>
        /// hex-String with length 24 (12 bytes while transmitting) </summary>
        public string MeasurementConfigurationHash { get; set; }

        /// <summary>
        /// calibration info - targetfrequencies (x3)
        /// 0 if not available
        /// </summary>
        public List<int> TargetFrequencies { get; } = new List<int>();

        /// <summary>
        /// One byte per pixel, read as PixelFlagCodes bits, in step with Amplitudes.
        /// </summary>
        public List<int> PixelFlags { get; set; } = new List<int>();

        /// <summary> in mV </summary>
        public int BiasVoltage { get; set; }

        public uint BootCounter { get; set; }

        public uint MeasurementCounter { get; set; }

        /// <summary> hex-String with length 24 (12 bytes while transmitting) </summary>
        public string DeviceConfigurationHash { get; set; }

        public int LastSkimmingTimestamp { get; set; }

        /// <summary> in us </summary>
        public uint IntegrationTime { get; set; }

        /// <summary> Reserved </summary>
        public List<byte> Reserved2 { get; } = new List<byte>();

        public int AdicChargeWellSize { get; set; }

        public int AdicHoldCapSize { get; set; }

        /// <summary> in DC DAC codes </summary>
        public int AdicDACVL { get; set; }

        /// <summary> in DC DAC codes </summary>
        public int AdicDACVH { get; set; }

        public int AdicGlobalSkimVoltage { get; set; }

        public int AdicSkimmingTargetVoltage { get; set; }

        /// <summary>
        /// raw TILV data (30 bytes)
        /// </summary>
        public List<byte> TilvRaw { get; } = new List<byte>();

        public List<BrinelixTILV> Tilv { get; } = new List<BrinelixTILV>();

        public int Checksum { get; set; }

        #endregion

        #region Methods

        /// <summary>
        /// Fills this instance in place. Lists are appended to and never cleared first, so calling
        /// this twice on one instance doubles their contents.
        /// </summary>
        public void InitFromByteArray(byte[] byteArray)
        {
            int expectedLength = 944;

            // Any other length is rejected before parsing, so every fixed offset below stays
            // within the array.
            if (byteArray.Length != expectedLength)
            {
                throw new DecryptionFailedException("FRA9017_DecryptionFailedForByteArrayLength", expectedLength);
            }

            // header
            this.MessageId = BitConverter.ToUInt16(byteArray, 0);
            this.Length = BitConverter.ToUInt16(byteArray, 2);

            this.Reserved1.AddRange(byteArray.Skip(4).Take(6).Select(x => x).ToList());
            // Each byte becomes one char, so padding bytes stay in the id string.
            this.DeviceId = new string(byteArray.Skip(10).Take(10).Select(x => (char)x).ToArray());
            // Read as signed so that -32000 keeps its sign.
            this.Temperature = BitConverter.ToInt16(byteArray, 20);
            this.Humidity = BitConverter.ToInt16(byteArray, 22);
            this.SamplingFrequency = BitConverter.ToUInt16(byteArray, 24);
            this.ModulationFrequency = BitConverter.ToUInt16(byteArray, 26);
            this.DftLength = BitConverter.ToUInt16(byteArray, 28);
            this.TecTemperature = BitConverter.ToInt16(byteArray, 30);
            this.Flags = BitConverter.ToUInt32(byteArray, 32);
            this.Timestamp = (int)BitConverter.ToUInt32(byteArray, 36);
            this.TimestampCalData = (int)BitConverter.ToUInt32(byteArray, 40);

            // 6 wavelength entries
            for (int i = 0; i < 6; ++i)
            {
                this.WavelengthCalibration.Add(BitConverter.ToSingle(byteArray, 44 + (i * 4)));
            }

            // Offset 68 follows directly after the six 4-byte coefficients: 44 + 6 * 4 = 68.
            this.MaxAmplitude = BitConverter.ToSingle(byteArray, 68);

            // 256 amplitudes
            for (int i = 0; i < 256; ++i)
            {
                // Values range from 0 to 65535, and 256 * 2 bytes end at offset 584, where the
                // pixel flags start.
                this.Amplitudes.Add(BitConverter.ToUInt16(byteArray, 72 + (i * 2)));
            }

            // 256 pixelflags
            this.PixelFlags.AddRange(byteArray.Skip(584).Take(256).Select(x => (int)x).ToList());

            // status bits + 12 bytes measurement configuration hash
            this.StatusBits = BitConverter.ToUInt64(byteArray, 840);
            // 12 bytes give a 24-character uppercase hex string once the dashes are removed.
            this.MeasurementConfigurationHash = BitConverter.ToString(byteArray, 848, 12).Replace("-", "");

            // 4 byte firmwareversion + 2 byte wavelength flags
            this.FirmwareVersion.AddRange(byteArray.Skip(860).Take(4).Select(x => (int)x).ToList());
            this.WavelengthFlags = BitConverter.ToUInt16(byteArray, 864);

            // more flags / counters
            this.BiasVoltage = BitConverter.ToInt16(byteArray, 866);
            this.BootCounter = BitConverter.ToUInt32(byteArray, 868);
            this.MeasurementCounter = BitConverter.ToUInt32(byteArray, 872);
            this.DeviceConfigurationHash = BitConverter.ToString(byteArray, 876, 12).Replace("-", "");
            this.LastSkimmingTimestamp = BitConverter.ToInt32(byteArray, 888);
            this.IntegrationTime = BitConverter.ToUInt32(byteArray, 892);

            // calibration info - targetfrequencies
            this.TargetFrequencies.Add(BitConverter.ToInt16(byteArray, 896));
            this.TargetFrequencies.Add(BitConverter.ToInt16(byteArray, 898));
            this.TargetFrequencies.Add(BitConverter.ToInt16(byteArray, 900));

            // ADIC settings
            this.AdicChargeWellSize = byteArray[902];
            this.AdicHoldCapSize = byteArray[903];
            this.AdicDACVL = BitConverter.ToInt16(byteArray, 904);
            this.AdicDACVH = BitConverter.ToInt16(byteArray, 906);
            this.AdicGlobalSkimVoltage = BitConverter.ToInt16(byteArray, 908);
            this.AdicSkimmingTargetVoltage = BitConverter.ToInt16(byteArray, 910);

            this.Reserved2.AddRange(byteArray.Skip(912).Take(30).Select(x => x).ToList());

            // For MessageId 3 and above, bytes 4-9 and 912-941 are read again with newer meanings.
            // The generic values parsed above are replaced here.
            if (this.MessageId > 2) // After v0.2 of the measurement response specification & firmware.
            {
                this.Reserved1.Clear();
                // Byte 7 stays in Reserved1 and is also read as MeasurementHashVersion.
                this.Reserved1.AddRange(byteArray.Skip(7).Take(3).Select(x => x).ToList());

                this.HardwareFeatures = BitConverter.ToUInt16(byteArray, 4);
                this.HardwareId = byteArray[6];
                this.MeasurementHashVersion = byteArray[7];

                this.Reserved2.Clear();
                this.TilvRaw.AddRange(byteArray.Skip(912).Take(30).Select(x => x).ToList());
                // Unparseable or truncated records end decoding early instead of throwing; see
                // BrinelixCompactTILVDeserializer.
                Tilv.AddRange(BrinelixCompactTILVDeserializer.Deserialize(this.TilvRaw.Skip(0).Take(30).ToList()));
            }

            this.Checksum = BitConverter.ToUInt16(byteArray, 942);

            // Runs last, after all fields are filled. An exception here leaves a fully populated
            // instance behind.
            if (!this.IsDarkResistanceMeasurement)
            {
                this.AssertWavelengthCalibration();
            }
        }

        /// <summary>
        /// Lazily yields 256 wavelengths, one per pixel index 0-255, without checking
        /// Amplitudes.Count.
        /// </summary>
        public IEnumerable<double> GetWavelength()
        {
            var poly = new MathNet.Numerics.Polynomial(this.WavelengthCalibration);
            for (int n = 0; n < 256; ++n)
            {
                yield return poly.Evaluate(n);
            }
        }

        public List<float> GetSpectrumX()
        {
            // Converts nm to wavenumber in cm^-1. For example, 1250 nm gives 1e7 / 1250 = 8000. A
            // zero wavelength gives infinity.
            return this.GetWavelength().Select(wavelength => (float)(1e7 / wavelength)).ToList();
        }

        /// <summary>
        /// Absorbance is -log10 of the scaled amplitude.
        /// </summary>
        public virtual List<float> GetSpectrumY()
        {
            var spectrumY = new List<float>();
            for (int pixelIndex = 0; pixelIndex < Amplitudes.Count; pixelIndex++)
            {
                double amplitude = GetCorrectedAmplitude(pixelIndex);
                spectrumY.Add(-(float)SpectralHelper.SaveLog10(amplitude));
            }
            return spectrumY;
        }

        protected double GetCorrectedAmplitude(int pixelIndex)
        {
            // Scales the 16-bit code to MaxAmplitude. For example, 32768 * 2.0 / 65535 is about
            // 1.0.
            var amplitude = this.Amplitudes[pixelIndex] * this.MaxAmplitude / 65535;
            var flags = (PixelFlagCodes)PixelFlags[pixelIndex];
            // The sign is not stored in the amplitude field; it comes only from the pixel flag.
            if (flags.HasFlag(PixelFlagCodes.NegativeAmplitude))
            {
                amplitude = -amplitude;
            }

            return amplitude;
        }

        private void AssertWavelengthCalibration()
        {
            // All-zero coefficients would map every pixel to wavelength 0 and so to an infinite
            // wavenumber.
            if (this.WavelengthCalibration.TrueForAll(x => x == 0))
            {
                throw new MeasurementDataInconsistentException("FRA9013_MeasurementDataBrinelix2_WavlengthCalibrationError", this.DeviceId);
            }
        }

        [Flags]
        public enum PixelFlagCodes
        {
            Normal = 0,
            Saturation = 1 << 0,
            DeadPixel = 1 << 1,
            InfiniteAmplitude = 1 << 2,
            NegativeAmplitude = 1 << 3,
            NaNAmplitude = 1 << 4,
        }
        #endregion
    }
}
