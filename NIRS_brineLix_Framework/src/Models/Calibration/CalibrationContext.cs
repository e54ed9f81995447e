/*
 * Builds the background (open port) and two reference amplitude vectors used for calibration
 * validation from a blob of calibration data. Create picks one measurement of each kind by its
 * measurement type and keeps only pixels whose flags are acceptable in all three. It stores the
 * three masked vectors on this instance, so they stay index-aligned pixel for pixel. If a
 * measurement is missing or no pixel survives, it only clears CalibrationDataCanBeValidated and
 * leaves the vectors as they were.
 */
using MathNet.Numerics.LinearAlgebra;
using NIRS_brineLix_Framework.Models.Measurements.MeasurementDataTypes;

using System;

using System.Collections.Generic;
using System.Linq;

namespace NIRS_brineLix_Framework.Models.Calibration
{
    public class CalibrationContext
    {
        /// <summary>
        /// Create only ever sets this to false, never back to true, so a reused instance stays
        /// unvalidatable after one failed Create.
        /// </summary>
        public bool CalibrationDataCanBeValidated { get; set; } = true;
        public Vector<double> BackgroundNoise { get; set; }
        public Vector<double> Reference2 { get; set; }
        public Vector<double> Reference1 { get; set; }
        /// <summary>
        /// Flag values 0 and 8 are Normal and NegativeAmplitude alone in PixelFlagCodes; any
        /// combination with another flag, such as 9, marks the pixel invalid.
        /// </summary>
        public int[] ValidPixelFlags { get; protected set; } = new[] { 0, 8 };

        public CalibrationContext Create(CalibrationDataForBlob calibrationData)
        {
            MeasurementDataBrinelix2Opc background = null;
            MeasurementDataBrinelix2Opc reference1 = null;
            MeasurementDataBrinelix2Opc reference2 = null;

            // If several measurements share a type, the last one scanned wins; non-Opc
            // measurements, null lists and unknown type strings are ignored, and type names must
            // match exactly.
            calibrationData.CalibrationDataList.ForEach((calibrationDataItem) =>
            {
                calibrationDataItem.RawMeasurementList?.ForEach((m) =>
                {
                    if (m is MeasurementDataBrinelix2Opc opc)
                    {
                        switch (calibrationDataItem.MeasurementType)
                        {
                            case "OpenPortMeasurement":
                                background = opc;
                                break;
                            case "ReferencTargetMeasurement1":
                                reference1 = opc;
                                break;
                            case "ReferencTargetMeasurement2":
                                reference2 = opc;
                                break;
                            default:
                                break;
                        }
                    }
                });
            });

            if (background == null || reference1 == null || reference2 == null)
            {
                CalibrationDataCanBeValidated = false;
                return this;
            }

            // Example: background flags [0,1,8], reference1 [0,0,8] and reference2 [8,0,0] give
            // valid indices [0,2].
            var validIndices = AggregateValidPixel(
                background.PixelFlags,
                reference1.PixelFlags,
                reference2.PixelFlags);

            if (validIndices.Count == 0)
            {
                CalibrationDataCanBeValidated = false;
                return this;
            }

            // Each vector has one entry per valid index, with element k taken from pixel
            // validIndices[k].
            BackgroundNoise = MaskWithValidPixel(background.GetCorrectedAmplitudes(), validIndices);
            Reference2 = MaskWithValidPixel(reference2.GetCorrectedAmplitudes(), validIndices);
            Reference1 = MaskWithValidPixel(reference1.GetCorrectedAmplitudes(), validIndices);

            return this;
        }

        protected Vector<double> MaskWithValidPixel(List<double> values, List<int> indices)
        {
            if (values == null)
            {
                throw new ArgumentNullException(nameof(values));
            }
            // indices.Last() throws on an empty list, so callers must pass at least one index;
            // Create checks this first.
            if (values.Count < indices.Last())
            {
                throw new ArgumentOutOfRangeException(nameof(values));
            }

            var valuesSubset = indices.Select(index => values[index]);
            return Vector<double>.Build.DenseOfEnumerable(valuesSubset);
        }

        protected List<int> AggregateValidPixel(
            List<int> openPortPixelFlags,
            List<int> reference1PixelFlags,
            List<int> reference2PixelFlags)
        {
            // All three flag lists must be the same length because pixels are compared position by
            // position.
            if (openPortPixelFlags.Count != reference1PixelFlags.Count)
            {
                throw new ArgumentOutOfRangeException($"{nameof(openPortPixelFlags)} and {nameof(reference1PixelFlags)} have different amount of PixelFlags");
            }
            if (openPortPixelFlags.Count != reference2PixelFlags.Count)
            {
                throw new ArgumentOutOfRangeException($"{nameof(openPortPixelFlags)} and {nameof(reference2PixelFlags)} have different amount of PixelFlags");
            }

            var validIndices = new List<int>();
            for (int i = 0; i < openPortPixelFlags.Count; ++i)
            {
                if (PixelIsValid(openPortPixelFlags[i]) && PixelIsValid(reference1PixelFlags[i]) && PixelIsValid(reference2PixelFlags[i]))
                {
                    validIndices.Add(i);
                }
            }

            return validIndices;
        }

        public bool PixelIsValid(int pixelFlag)
        {
            return ValidPixelFlags.Contains(pixelFlag);
        }

        public class BackgroundMeasurement : MeasurementDataBrinelix2Opc
        {
        }

        public class ReferenceMeasurement : MeasurementDataBrinelix2Opc
        {
        }

    }
}
