using DataScience_DotNet.Processors.Interfaces;

namespace DataScience_DotNet.Processors
{
    /// <inheritdoc />
    public class AggregatedResult : IAggregatedResult
    {
        /// <inheritdoc />
        public string Label { get; set; }

        /// <inheritdoc />
        public double Prediction { get; set ; }
    }
}
