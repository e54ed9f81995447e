using MathNet.Numerics.LinearAlgebra;
using System.Collections.Generic;
using DataScience_DotNet.Processors.Interfaces;

namespace DataScience_DotNet.Processors
{
    /// <summary>
    /// The abstract base PredictorResult. 
    /// </summary>
    public abstract class PredictorResult : IPredictorResult
    {
        /// <inheritdoc />
        public Matrix<double> Predictions { get; set; }

        /// <inheritdoc />
        public List<string> Samples { get; set; }

        /// <inheritdoc />
        public List<string> Targets { get; set; }

        /// <inheritdoc />
        public abstract IEnumerable<double> Predict();

        /// <inheritdoc />
        public abstract IEnumerable<double> PredictScores();

        /// <inheritdoc />
        public abstract IEnumerable<string> Label();
    }
}
