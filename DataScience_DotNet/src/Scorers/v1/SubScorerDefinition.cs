using DataScience_DotNet.Helper;
using DataScience_DotNet.Pipelines;
using DataScience_DotNet.Processors.Aggregation;
using DataScience_DotNet.Processors.Interfaces;
using MessagePack;

namespace DataScience_DotNet.Scorers.v1
{
    /// <summary>
    /// Predictor and ResultConfig are required in practice. Preprocessing and Postprocessor fall
    /// back to defaults when null.
    /// </summary>
    [MessagePackObject(true)]
    public class SubScorerDefinition
    {
        /*
         * Preprocessing Options
         */
        /// <summary>
        /// Pipeline for preprocessing spectra. Note that there are two options for preprocessing: The SharedPreprocessing
        /// in the ScorerDefinition would be the most frequently used option. It is used once to transform all data, and then
        /// passed to all the SubScorers for their PredictorPipelines. This is useful for transform expensive methods.
        /// Otherwise, if the SubScorers have different preprocessing methods, using this Preprocessing is useful.
        /// These steps are performed before the Predictor step, and are use to specify subscorer specific preprocessing
        /// methods. Settings only one of these two options is the typical use case, but they can also both be used. When
        /// both are set, first the SharedPreprocessing is performed, followed by the SubScorer Preprocessing.
        /// </summary>
        public PreprocessingPipeline Preprocessing { get; init; }

        /// <summary>
        /// Produces the predictions that Aggregator reduces to a single result.
        /// </summary>
        public PredictorPipeline Predictor { get; init; }

        /// <summary>
        /// By default, multiple predictions collapse to their median.
        /// </summary>
        public IAggregator<IProcessorConfig> Aggregator { get; init; } = new MedianPredictions();
        
        /// <summary>
        /// Pipeline for postprocessing the aggregated Predictor results into a ScoringResponse.
        /// </summary>
        public PostprocessorPipeline Postprocessor { get; init; }

        /// <summary>
        /// Configuration of the type, name and unit of the results created by this SubScorer.
        /// </summary>
        public ScoringResultConfig ResultConfig { get; init; }
    }
}
