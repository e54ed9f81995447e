/*
 * Builds the two pipeline stages that sit around a predictor. PostprocessorPipeline runs every
 * step against the same aggregated result and joins their scoring results in step order.
 * PredictorPipeline can first transform the input with a TransformerPipeline, then hands it to the
 * wrapped predictor through the aligned-spectra or bundle predictor interface, depending on which
 * overload was called.
 */
using System.Collections.Generic;


using MathNet.Numerics.LinearAlgebra;
using MessagePack;


using DataScience_DotNet.Models;
using DataScience_DotNet.Helper;

using DataScience_DotNet.Processors.Interfaces;

using DataScience_DotNet.Scorers;
using DataScience_DotNet.Scorers.Interfaces;

namespace DataScience_DotNet.Pipelines
{
    [MessagePackObject(true)]
    public class PostprocessorPipeline
    {
        public List<IPostprocessor<IProcessorConfig>> Steps {get; set;}

        /// <summary>
        /// Each step gets the same aggregatedResult and resultConfig, and the outputs are not
        /// chained. The final list is the concatenation of each step's ScoringResultList in the
        /// order of Steps, so two steps returning two results each give four entries.
        /// </summary>
        public ScoringResponse CreateResponse(IAggregatedResult aggregatedResult, ScoringResultConfig resultConfig)
        {
            List<ScoringResult> resultList = new List<ScoringResult>();
            foreach(var postpro in Steps)
            {
                var response = postpro.CreateResponse(aggregatedResult, resultConfig);
                resultList.AddRange(response.ScoringResultList);
            }

            return new ScoringResponse 
            {
                ScoringResultList = resultList
            };

        }
    } 
    

    [MessagePackObject(true)]
    public class PredictorPipeline : IAlignedPredictor<IPredictorResult>, IBundlePredictor<IPredictorResult>
    {
        public TransformerPipeline Preprocessing { get; set; }
        public IPredictor<IProcessorConfig, IPredictorResult> Predictor { get; set; }

        public IPredictorResult Predict(AlignedSpectra spectra)
        {
            var transformedData = Preprocessing == null ? spectra : Preprocessing.Transform(spectra);
            // Predictor must also implement IAlignedPredictor<IPredictorResult>, otherwise this
            // cast throws InvalidCastException at call time.
            return ((IAlignedPredictor<IPredictorResult>)Predictor).Predict(transformedData);
        }

        public IPredictorResult Predict(SpectrumBundle bundle)
        {
            var transformedBundle = Preprocessing == null ? bundle : Preprocessing.Transform(bundle);
            // This overload needs Predictor to implement IBundlePredictor<IPredictorResult>. A
            // null Preprocessing passes the bundle through untouched.
            return ((IBundlePredictor<IPredictorResult>)Predictor).Predict(transformedBundle);
        }

    }


}
