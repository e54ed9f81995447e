using System.Collections.Generic;
using JetBrains.Annotations;
using MathNet.Numerics.LinearAlgebra;

namespace DataScience_DotNet.Processors.Interfaces
{
    /// <summary>Represents prediction values and operations.</summary>
    [PublicAPI]
    public interface IPredictorResult
    {
        /// <summary>Gets or sets the predictions.</summary>
        /// <value> The predictions. </value>
        [CanBeNull]
        Matrix<double> Predictions { get; set; }

        /// <summary>Gets or sets the samples .</summary>
        /// <value> The samples . </value>
        [CanBeNull]
        List<string> Samples { get; set; }

        /// <summary>Gets or sets the targets.</summary>
        /// <value> The targets. </value>
        [CanBeNull]
        List<string> Targets { get; set; }

        /// <summary>Classifies this object.</summary>
        /// <exception cref="DataScience.Exceptions.LabelNotResolvedException">.</exception>
        /// <returns>An enumerator that allows foreach to be used to process the classification in this collection.</returns>
        IEnumerable<double> Predict();

        /// <summary>Labels this object.</summary>
        /// <exception cref="DataScience.Exceptions.LabelNotFoundException">.</exception>
        /// <returns>A list.</returns>
        IEnumerable<string> Label();

        /// <summary>Predict scores as an enumerable collection.</summary>
        /// <returns>An enumerator that allows foreach to be used to process the scores in this collection.</returns>
        IEnumerable<double> PredictScores();
    }
}
