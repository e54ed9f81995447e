/*
 * Scores one set of aligned spectra through a fixed chain: sub-scorer preprocessing, prediction,
 * aggregation of the predictions, and postprocessing into a response shaped by ResultConfig.
 * Missing preprocessing or postprocessing falls back to shared static defaults, and an outlier
 * found during preprocessing returns its own response instead. The request and bundle overloads
 * wrap their input into aligned spectra before reaching the same path.
 */
using System.Collections.Generic;
using DataScience_DotNet.Models;
using DataScience_DotNet.Pipelines;
using DataScience_DotNet.Processors.Interfaces;
using DataScience_DotNet.Processors.Postprocessing;
using DataScience_DotNet.Scorers.Base;
using MessagePack;
using System.Threading.Tasks;

namespace DataScience_DotNet.Scorers.v1
{
    [MessagePackObject(true)]
    public class SubScorer : Scorer<SubScorerDefinition>
    {
        public static string VersionTag = "v1.subscorer";

        public SubScorer(SubScorerDefinition definition, string name = "Scorer", List<string> tags = null) : base(definition,
            name, tags)
        {
            Version = VersionTag;
        }

        /*
         * Helpers for definition sections
         */
        private PredictorPipeline Predictor => Definition.Predictor;
        private ScoringResultConfig ResultConfig => Definition.ResultConfig;
        private PreprocessingPipeline Preprocessing => Definition.Preprocessing;
        private IAggregator<IProcessorConfig> Aggregator => Definition.Aggregator;
        private PostprocessorPipeline Postprocessor => Definition.Postprocessor;


        /// <summary>
        /// Shared by every SubScorer instance; it has no transformer or outlier pipelines
        /// configured.
        /// </summary>
        private static PreprocessingPipeline _DefaultPreprocessing = new()
        {
            TransformerPipelines = null,
            OutlierPipelines = null
        };

        private static DefaultPostprocessor _DefaultPostprocessor = new();
        
        public ScoringResponse Score(AlignedSpectra spectra)
        {
            var preprocessingResult = Preprocessing == null
                ? _DefaultPreprocessing.Preprocess(spectra)
                : Preprocessing.Preprocess(spectra);

            if (preprocessingResult.DetectedOutlier != null)
            {
                return preprocessingResult.DetectedOutlier.CreateScoringResponse();
            }
            
            // Predictor must be set in the definition; unlike preprocessing and postprocessing it
            // has no default here.
            var predictionResult = Predictor.Predict(preprocessingResult.Spectra);
            var aggregatedResult = Aggregator.Aggregate(predictionResult);
            if (Postprocessor != null)
            {
                return Postprocessor.CreateResponse(aggregatedResult, ResultConfig);
            }
            
            return _DefaultPostprocessor.CreateResponse(aggregatedResult, ResultConfig);
        }

        public ScoringResponse Score(SpectrumBundle spectra)
        {
            var alignedSpectra = new AlignedSpectra(spectra, true);
            return Score(alignedSpectra);
        }

        public override ScoringResponse Score(ScoringRequest bundle)
        {
            // The cast sends the call to the SpectrumBundle overload; without it, overload
            // resolution would pick this method again and recurse forever.
            return Score(bundle as SpectrumBundle);
        }

        public override async Task<ScoringResponse> ScoreAsync(ScoringRequest scoringRequest)
        {
            // Runs the synchronous path on the thread pool, with the same cast as Score.
            return await Task.Run(() => Score(scoringRequest as SpectrumBundle));
        }
    }
}
