using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using MessagePack;
using DataScience_DotNet.Pipelines;
using DataScience_DotNet.Pipelines.Outlier;
using DataScience_DotNet.Processors.Interfaces;

namespace DataScience_DotNet.Scorers.v1
{
    /// <summary>
    /// The scorer constructor indexes SubScorers by name, so this list must be non-null and hold
    /// distinct names. OutlierDetection and SubScorerAggregation may be null; each is then skipped
    /// or replaced by a default.
    /// </summary>
    [MessagePackObject(true)]
    public class ScorerDefinition
    {
        /// <summary>
        /// Pipeline for outlier detection. This transforms aligned spectra into an OutlierResult.
        /// Outliers are detected prior to preprocessing and prediction for performance reasons.
        /// </summary>
        public OutlierPipeline OutlierDetection { get; init; }
        /// <summary>
        /// Pipeline for preprocessing, shared between all the subscorers. This is done once to avoid unnecessary
        /// computation.
        /// </summary>
        public TransformerPipeline SharedPreprocessing { get; init; } = new()
        {
            Steps = new List<ITransformer<IProcessorConfig>>()
        };

        /// <summary>
        /// List of subscorers for different prediction algorithms. All algorithms work on preprocessed spectra.
        /// </summary>
        public List<SubScorer> SubScorers { get; init; }
        /// <summary>
        /// Pipeline for aggregating the SubScorer responses into a ScoringResponse.
        /// </summary>
        public ResponseAggregationPipeline SubScorerAggregation { get; init; }
    }
}
