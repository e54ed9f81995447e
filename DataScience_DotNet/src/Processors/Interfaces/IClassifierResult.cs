/*
 * Predictor result that can also classify itself into string labels.
 */
using System.Collections.Generic;
using JetBrains.Annotations;

namespace DataScience_DotNet.Processors.Interfaces
{
    [PublicAPI]
    public interface IClassifierResult: IPredictorResult
    {
        IEnumerable<string> Classify();
    }
}
