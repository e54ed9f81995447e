using System.Collections.Generic;
using System.Linq;
using DataScience_DotNet.Processors.Interfaces;

namespace DataScience_DotNet.Processors
{
    /// <summary>
    /// PredictorResult to be used with single target or value regressors.
    /// </summary>
    public class RegressorResult : PredictorResult, IRegressorResult
    {
        /// <inheritdoc />
        public override IEnumerable<double> Predict() => Predictions.EnumerateRows().Select(row => row[0]);

        /// <inheritdoc />
        public override IEnumerable<double> PredictScores() => Predict();

        /// <inheritdoc />
        public IEnumerable<double> Regress() => Predict();

        /// <inheritdoc />
        public override IEnumerable<string> Label() => Regress().Select(value => value.ToString());
    }
}
