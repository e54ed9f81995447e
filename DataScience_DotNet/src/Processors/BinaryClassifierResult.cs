/*
 * Turns a prediction matrix into binary class labels by comparing each row's first value against a
 * threshold and mapping the resulting index 0 or 1 to a class name.
 */
using DataScience_DotNet.Helper;
using DataScience_DotNet.Processors.Interfaces;
using MathNet.Numerics.LinearAlgebra;
using System.Collections.Generic;
using System.Linq;

namespace DataScience_DotNet.Processors
{
    /// <summary>
    /// BinaryClassifierResult with threshold.
    /// </summary>
    public class BinaryClassifierResult : PredictorResult, IClassifierResult
    {
        /// <summary>
        /// Used when Targets is null, so index 0 becomes "0" and index 1 becomes "1".
        /// </summary>
        protected static List<string> DefaultTargets = new List<string>() { "0", "1" };

        public double Threshold { get; init; } = 0.5;

        /// <inheritdoc />
        public IEnumerable<string> Classify()
        {
            var Classes = Targets == null ? DefaultTargets : Targets;
            // Predict yields 0 when a row's score is above Threshold and 1 otherwise, so with 0.5
            // a score of 0.7 picks Classes[0]; a Targets list shorter than two can throw here.
            return Predict().Select(index => Classes[(int)index]);
        }

        /// <inheritdoc />
        public override IEnumerable<double> Predict() => Predictions.EnumerateRows().Select(row => row[0] > Threshold ? 0d : 1d);

        /// <inheritdoc />
        public override IEnumerable<double> PredictScores() => Predictions.EnumerateRows().Select(row => row[0]);

        /// <inheritdoc />
        public override IEnumerable<string> Label() => Classify();
    }
}
