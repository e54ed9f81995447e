/*
 * Parses an 816-byte device record into header fields, 256 amplitude counts and 256 pixel flags,
 * and turns them into a spectrum. InitFromByteArray must run first. GetSpectrumX builds the
 * wavenumber axis from the stored pixel wavelength offset and slope. GetSpectrumY scales each
 * count by MaxAmplitude and takes its negative base-10 logarithm.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using NIRS_brineLix_Framework.Exceptions;
using NIRS_brineLix_Framework.Models.Helpers;
using NIRS_brineLix_Framework.Models.Quantities;

namespace NIRS_brineLix_Framework.Models.Measurements.MeasurementDataTypes
{
    public class MeasurementDataBrinelix1 : IRawMeasurement, IInitFromByteArray
    {
        public int Id { get; set; }

        public int UserId { get; set; }

        public string Serial { get; set; }

        public int Timestamp { get; set; }

        public int TimestampCalData { get; set; }

        public int Temperature { get; set; }

        public int Humidity { get; set; }

        public int SamplingFrequency { get; set; }

        public int ModulationFrequency { get; set; }

        public int DftLength { get; set; }

        public int TecTemperature { get; set; }

        public int Flags { get; set; } // bitwise, 1 for pixel flags available, 2 for algorithmic flags available

        public int PixelWavelengthOffset { get; set; }

        public int PixelWavelengthSlope { get; set; }

        public double MaxAmplitude { get; set; }

        public List<int> Amplitudes { get; set; } = new List<int>();

        public List<int> PixelFlags { get; } = new List<int>();
        #region interfaces

        public void InitFromByteArray(byte[] byteArray)
        {
            // Any other length is rejected before reading, so every fixed offset below lies inside
            // the array; the last byte read is at 811.
            int dataArrayLength = 816; 
            if (byteArray.Length != dataArrayLength)
            {
                throw new DecryptionFailedException("FRA9017_DecryptionFailedForByteArrayLength", dataArrayLength);
            }
            // Bytes 2 to 11 become the serial, one char per byte; BitConverter reads the
            // multi-byte fields in the host's byte order.
            Serial = new string(byteArray.Skip(2).Take(10).Select(x => (char)x).ToArray());
            Timestamp = BitConverter.ToInt32(byteArray, 28);
            TimestampCalData = BitConverter.ToInt32(byteArray, 32);
            Temperature = BitConverter.ToInt16(byteArray, 12);
            Humidity = BitConverter.ToUInt16(byteArray, 14);
            SamplingFrequency = BitConverter.ToUInt16(byteArray, 16);
            ModulationFrequency = BitConverter.ToUInt16(byteArray, 18);
            DftLength = BitConverter.ToUInt16(byteArray, 20);
            TecTemperature = BitConverter.ToInt16(byteArray, 22);
            Flags = (int)BitConverter.ToUInt32(byteArray, 24);
            PixelWavelengthOffset = BitConverter.ToUInt16(byteArray, 36);
            PixelWavelengthSlope = BitConverter.ToUInt16(byteArray, 38);
            MaxAmplitude = BitConverter.ToSingle(byteArray, 40);
            // Amplitudes occupy bytes 44 to 555 as 256 unsigned 16-bit values, appended to
            // whatever the list already holds.
            for (int i = 0; i < 256; i++)
                Amplitudes.Add(BitConverter.ToUInt16(byteArray, 44 + i * 2));

            // The 256 pixel flags follow at byte 556, one byte each.
            PixelFlags.AddRange(byteArray.Skip(44 + 256 * 2).Take(256).Select(x => (int)x).ToList());
        }

        public List<float> GetSpectrumX()
        {
            List<float> x = new List<float>();
            double i0 = PixelWavelengthOffset / 10.0;
            double slope = PixelWavelengthSlope / 100.0;
            for (double i = 0; i < 256; i++)
            {
                // The value grows linearly with pixel index i, then shrinks by a quadratic
                // correction centred at i = 128, where 0.05*i - 6.4 is zero and the factor is 1 -
                // 0.0000066*19.53; 1e7/wl then gives the wavenumber.
                double wl = (i0 + 0.05 * i * slope) * (1 - 0.0000066 * (6.76 * Math.Pow(0.05 * i - 6.4, 2) + 19.53));
                double wn = 1e7 / wl;
                x.Add((float)wn);
            }
            return x;
        }

        public List<float> GetSpectrumY()
        {
            List<float> y = new List<float>();
            foreach (var v in Amplitudes)
            {
                // The count is taken as a fraction of 65535 and scaled by MaxAmplitude; for
                // example 65535 with MaxAmplitude 0.5 gives -log10(0.5), about 0.301.
                double con = -SpectralHelper.SaveLog10(v / 65535.0 * MaxAmplitude);
                y.Add((float)con);
            }
            return y;
        }
        #endregion interfaces
    }
}
