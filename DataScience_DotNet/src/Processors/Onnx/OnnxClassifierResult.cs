/*
 * Reads a prediction matrix as one value per row, taken from column 0, and maps those values to
 * target names by using them as indices into Targets. The score and label methods return the same
 * sequences as Predict and Classify.
 */
using DataScience_DotNet.Processors.Interfaces;
using DataScience_DotNet.Scorers;
using MathNet.Numerics.LinearAlgebra;
using System.Collections.Generic;
using System.Linq;

namespace DataScience_DotNet.Processors.Onnx
{
    public class OnnxClassifierResult : IClassifierResult, IPredictorResult
    {
        public Matrix<double> Predictions { get; set; }

        public List<string> Samples { get; set; }

        public List<string> Targets { get; set; }

        public IEnumerable<double> Predict()
        {
            return Predictions.EnumerateRows().Select(r => r[0]);
        }

        public IEnumerable<double> PredictScores()
        {
            return Predict();
        }

        public IEnumerable<string> Label()
        {
            return Classify();
        }

        public IEnumerable<string> Classify()
        {
            // The double is truncated to an int index, so 1.0 or 1.9 selects Targets[1].
            return Predict().Select(index => Targets[(int)index]);
        }
    }
}
