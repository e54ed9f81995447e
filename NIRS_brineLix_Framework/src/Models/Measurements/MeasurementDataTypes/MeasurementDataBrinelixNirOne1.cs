/*
 * Holds a measurement that already carries per-pixel wavelengths and amplitudes and turns them
 * into spectrum axes. X is 1e7 divided by each wavelength, and Y is the negated SaveLog10 of each
 * amplitude.
 */
using System;
using System.Collections.Generic;

namespace NIRS_brineLix_Framework.Models.Measurements.MeasurementDataTypes
{
    public class MeasurementDataBrinelixNirOne1 : IRawMeasurement
    {
        public int UserId { get; set; }
        public string Serial { get; set; }
        public string SpectralVersion { get; set; }
        public List<double> Wavelength { get; set; } = new List<double>();
        public List<double> Amplitudes { get; set; } = new List<double>();
        public DateTime Timestamp { get; set; }
        public DateTime TimestampCalRef { get; set; }
        public DateTime TimestampCalOpenPort { get; set; }

        /// <summary>
        /// Example: a wavelength of 1250 gives 8000. X and Y pair up index by index only when
        /// Wavelength and Amplitudes have equal counts.
        /// </summary>
        public List<float> GetSpectrumX()
        {
            List<float> spectrumX = new List<float>();
            foreach (var wavelength in Wavelength)
            {
                // Computed in float, so precision is lower than in
                // MeasurementDataBrinelix2.GetSpectrumX.
                var value = 1e7f / (float)wavelength;
                spectrumX.Add(value);
            }
            return spectrumX;
        }

        /// <summary>
        /// Uses the amplitudes as stored, with no scaling or pixel flag handling.
        /// </summary>
        public List<float> GetSpectrumY()
        {
            List<float> spectrumY = new List<float>();
            foreach (var item in Amplitudes)
            {
                var value = -NIRS_brineLix_Framework.Models.Helpers.SpectralHelper.SaveLog10(item);
                spectrumY.Add((float)value);
            }
            return spectrumY;
        }
    }
}
