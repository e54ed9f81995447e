/*
 * Extends a Brinelix2 measurement with open-port correction and resolution standardization.
 * CorrectOpenPort turns scaled amplitudes into values relative to a reference and to stored
 * medians. Standardize maps either those or the plain scaled amplitudes through the given
 * settings, and GetSpectrumY uses the most processed result available.
 */
using NIRS_brineLix_Framework.Models.Helpers;
using System.Collections.Generic;
using System.Linq;

namespace NIRS_brineLix_Framework.Models.Measurements.MeasurementDataTypes
{
    public class MeasurementDataBrinelix2Opc : MeasurementDataBrinelix2
    {
        public List<double> Latest10MedianAmplitudes { get; set; }

        public List<double> CorrectedAmplitudes { get; set; }

        public List<double> StandardizedAmplitude { get; set; }

        public List<int> LastCalibrationIds { get; set; }

        public void Standardize(SprectralResolutionStandardizationSettings srs)
        {
            // Standardize
            var probeWavelengths = GetWavelength().ToList();
            // Standardizes corrected amplitudes only if CorrectOpenPort ran first; otherwise it
            // uses the plain scaled amplitudes.
            var probeSensitivities = this.CorrectedAmplitudes is null
                ? GetCorrectedAmplitudes()
                : this.CorrectedAmplitudes.Select(x => x).ToList();

            this.StandardizedAmplitude = srs.Standardize(probeWavelengths, probeSensitivities);
        }

        public void CorrectOpenPort(MeasurementDataBrinelix2Opc referenceMeasurement, MeasurementDataBrinelix2Opc openPortMeasurement)
        {
            // reassign for proper encapsulation purpose for calibration data
            Latest10MedianAmplitudes = openPortMeasurement.Latest10MedianAmplitudes;
            // The open-port measurement must carry Latest10MedianAmplitudes with at least
            // Amplitudes.Count entries, or the relative correction below fails on a null or short
            // list.
            LastCalibrationIds = openPortMeasurement.LastCalibrationIds;

            var correctedAmplitudes = this.GetCorrectedAmplitudes();
            var referenceMeasurementCorrectedAmplitudes = referenceMeasurement.GetCorrectedAmplitudes();
            
            // Baseline-correct measurement
            if (!this.AreRawAmplitudes)
            {
                var openPortMeasurementCorrectedAmplitudes = openPortMeasurement.GetCorrectedAmplitudes();
                for (int i = 0; i < this.Amplitudes.Count; ++i)
                {
                    var relativeSensitivity = referenceMeasurementCorrectedAmplitudes[i] - openPortMeasurementCorrectedAmplitudes[i];
                    // Skipped when the two lowest Flags bits are both set (raw amplitudes).
                    // Example: value 0.5, reference 2.0 and open port 0.2 give 0.5 * 1.8 + 0.2 =
                    // 1.1.
                    correctedAmplitudes[i] = correctedAmplitudes[i] * relativeSensitivity + openPortMeasurementCorrectedAmplitudes[i];
                }
            }

            // Relative correction
            for (int i = 0; i < this.Amplitudes.Count; ++i)
            {
                // Continuing the example with median 0.1: (1.1 - 0.1) / (2.0 - 0.1) ≈ 0.526; the
                // result is 1 when the value equals the reference and 0 when it equals the median.
                var relativeAmplitude = (correctedAmplitudes[i] - this.Latest10MedianAmplitudes[i]) / (referenceMeasurementCorrectedAmplitudes[i] - this.Latest10MedianAmplitudes[i]);
                correctedAmplitudes[i] = relativeAmplitude;
            }

            this.CorrectedAmplitudes = correctedAmplitudes;
        }

        /// <summary>
        /// Scales each raw count by MaxAmplitude / 65535 and negates it when the pixel has the
        /// NegativeAmplitude flag; a new list is built on each call, so callers may modify it.
        /// </summary>
        public List<double> GetCorrectedAmplitudes()
        {
            var amplitudes = new List<double>();
            for (int pixelIndex = 0; pixelIndex < Amplitudes.Count; pixelIndex++)
            {
                amplitudes.Add(this.GetCorrectedAmplitude(pixelIndex));
            }
            return amplitudes;
        }

        public override List<float> GetSpectrumY()
        {
            if (this.StandardizedAmplitude != null)
            {
                return this.StandardizedAmplitude.Select(amp => -(float)SpectralHelper.SaveLog10(amp)).ToList();
            }
            if (this.CorrectedAmplitudes != null)
            {
                return this.CorrectedAmplitudes.Select(amp => -(float)SpectralHelper.SaveLog10(amp)).ToList();
            }
            return base.GetSpectrumY();
        }

    }
}
