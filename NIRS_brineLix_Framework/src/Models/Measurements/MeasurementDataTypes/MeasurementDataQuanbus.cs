/*
 * Parses a variable-length device record whose pixel count is read from its header, and exposes
 * its amplitudes and wavenumber axis. InitFromByteArray checks the total length against that
 * count, copies the two float blocks and reads the fixed header fields. GetSpectrumX and
 * GetSpectrumY return copies of the resulting arrays, and throw if called before it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using NIRS_brineLix_Framework.Models.Quantities;

namespace NIRS_brineLix_Framework.Models.Measurements.MeasurementDataTypes
{
    public class MeasurementDataQuanbus : IRawMeasurement, IInitFromByteArray
    {
        public float[] Wavenumbers { get; protected set; }

        public int ExposureTime { get; protected set; }

        public int Averaging { get; private set; }

        public uint Timestamp { get; private set; }

        public float LoadLevel { get; private set; }

        public float[] Amplitudes { get; protected set; }

        public float Temperature { get; protected set; }

        public ushort PixelFormat { get; private set; }

        public ushort ProcessingSteps { get; private set; }

        public ushort IntensityUnit { get; private set; }

        public float SaturationValue { get; private set; }

        public float OffsetAverage { get; private set; }

        public float DarkAverage { get; private set; }

        public float ReadoutNoise { get; private set; }

        public int PixelCount { get; protected set; }

        public void InitFromByteArray(byte[] byteArray)
        {
            int waveNumberArrayLength = 4;
            // The pixel count is a signed 16-bit value at byte 24, and a negative count is
            // rejected.
            PixelCount = BitConverter.ToInt16(byteArray, 20 + waveNumberArrayLength); // should be 256
            if(PixelCount < 0) {
                throw new Exception($"MeasurementDataQuanbus.InitFromByarray got an invalid amount of pixels {PixelCount}");
            }
            int headerInformationDataLength = 48;
            int dataLength = 4 * PixelCount;
            int amplitudeDataStart = waveNumberArrayLength + headerInformationDataLength;
            // The layout is 4 leading bytes, a 48-byte header, the amplitude block at byte 52, 4
            // more bytes, then the wavelength block. For 256 pixels each block is 1024 bytes,
            // wavelengths start at 1080 and the record must be 2104 bytes; with 0 pixels it is 56
            // bytes and both arrays are empty.
            int waveNumberDataStart = amplitudeDataStart + dataLength + waveNumberArrayLength;
            int trailer = waveNumberDataStart + dataLength;
            if (byteArray.Length != trailer)
            {
                throw new Exception($"MeasurementDataQuanbus.InitFromByarray got an invalid data length {byteArray.Length}. Expected were {trailer}.");
            }

            Amplitudes = new float[PixelCount];
            // BlockCopy reinterprets the raw bytes as 32-bit floats in host byte order.
            Buffer.BlockCopy(byteArray, amplitudeDataStart, Amplitudes, 0, dataLength);

            var wavelengths = new float[PixelCount];
            Buffer.BlockCopy(byteArray, waveNumberDataStart, wavelengths, 0, dataLength);
            // Each stored value x becomes 1e7 / x on the wavenumber axis.
            Wavenumbers = wavelengths.Select(x => (1e7f) / x).ToArray();

            ExposureTime = BitConverter.ToInt32(byteArray, 4);
            Averaging = BitConverter.ToInt32(byteArray, 8);
            Timestamp = BitConverter.ToUInt32(byteArray, 12);
            LoadLevel = BitConverter.ToSingle(byteArray, 16);
            Temperature = BitConverter.ToSingle(byteArray, 20);
            PixelFormat = BitConverter.ToUInt16(byteArray, 26);
            ProcessingSteps = BitConverter.ToUInt16(byteArray, 28);
            IntensityUnit = BitConverter.ToUInt16(byteArray, 30);
            SaturationValue = BitConverter.ToSingle(byteArray, 36);
            OffsetAverage = BitConverter.ToSingle(byteArray, 40);
            DarkAverage = BitConverter.ToSingle(byteArray, 44);
            ReadoutNoise = BitConverter.ToSingle(byteArray, 48);
        }

        public List<float> GetSpectrumX()
        {
            return Wavenumbers.ToList();
        }

        public List<float> GetSpectrumY()
        {
            return Amplitudes.ToList();
        }
    }
}
