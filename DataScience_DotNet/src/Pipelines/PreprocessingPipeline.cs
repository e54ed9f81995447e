/*
 * Runs spectra through a series of stages, where stage i pairs OutlierPipelines[i] with
 * TransformerPipelines[i]. The init setters normalise both lists: null entries become empty
 * pipelines, and the outlier list is padded with empty pipelines until it is at least as long as
 * the transformer list. That padding reads TransformerPipelines.Count, so it needs the transformer
 * list to be set already. Preprocess cleans and then transforms at each stage in order. It stops
 * at the first stage whose outlier check fires and reports that outlier with the spectra as
 * cleaned at that point. The bundle overload wraps the bundle in AlignedSpectra and then takes the
 * same path.
 */
using System;
using System.Linq;
using System.Collections.Generic;


using MathNet.Numerics.LinearAlgebra;
using MessagePack;


using DataScience_DotNet.Pipelines.Outlier;

using DataScience_DotNet.Models;
using DataScience_DotNet.Helper;

using DataScience_DotNet.Processors;
using DataScience_DotNet.Processors.Interfaces;

namespace DataScience_DotNet.Pipelines
{

    /// <summary>
    /// DetectedOutlier is null when no stage flagged an outlier. Spectra is then the output of the
    /// last transformer.
    /// </summary>
    public class PreprocessingResult
    {
        public AlignedSpectra Spectra { get; init; }
        public IOutlierTransformer<IProcessorConfig> DetectedOutlier { get; init; }
    }

    [MessagePackObject(true)]
    public class PreprocessingPipeline
    {
        private List<TransformerPipeline> _TransformerPipelines; 
        private List<OutlierPipeline> _OutlierPipelines;


        public List<TransformerPipeline> TransformerPipelines {
            get => _TransformerPipelines; 
            init => InitTransformerPipeline(value);
        }

        public List<OutlierPipeline> OutlierPipelines {
            get => _OutlierPipelines; 
            init => InitOutlierPipelines(value);
        }

        private void InitTransformerPipeline(List<TransformerPipeline> transformerPipelines)
        {
            if(transformerPipelines == null)
            {
                transformerPipelines = new List<TransformerPipeline>();
            }
            _TransformerPipelines = transformerPipelines
                .Select(
                    (transformerPipeline) => 
                        transformerPipeline ?? TransformerPipeline.GetEmpty()
                    ).ToList();
            // Re-running the outlier initialisation here pads the outlier list to the new
            // transformer count, whether or not OutlierPipelines was given.
            InitOutlierPipelines(_OutlierPipelines);
        }

        private void InitOutlierPipelines(List<OutlierPipeline> outlierPipelines)
        {
            if(outlierPipelines == null)
            {
                outlierPipelines = new List<OutlierPipeline>();
            }
            outlierPipelines = outlierPipelines.Select(
                    (outlierPipeline) => 
                        outlierPipeline == null ? OutlierPipeline.GetEmpty() : outlierPipeline
                    ).ToList();
            int howManyMore = 0;
            if(outlierPipelines == null)
            {
                howManyMore = TransformerPipelines.Count;
            }
            else
            {
                // Example: three transformer pipelines and one outlier pipeline give howManyMore =
                // 2, so two empty outlier pipelines are appended. A longer outlier list is left as
                // it is, and its extra entries are never reached by Preprocess.
                howManyMore = TransformerPipelines.Count - outlierPipelines.Count;
            }
            if(howManyMore > 0)
            {
                // Enumerable.Repeat yields the same reference each time, so every padding entry is
                // the one object returned by a single GetEmpty call.
                var morePipes = Enumerable.Repeat<OutlierPipeline>(OutlierPipeline.GetEmpty(), howManyMore).ToList();
                outlierPipelines.AddRange(morePipes);
            }
            _OutlierPipelines = outlierPipelines;
        }
        

        /// <summary>
        /// The loop runs over TransformerPipelines, so only the first TransformerPipelines.Count
        /// outlier pipelines are used.
        /// </summary>
        public PreprocessingResult Preprocess(AlignedSpectra spectra)
        {
            var newSpectra = spectra;
            foreach(var (index, transformerPipeline) in TransformerPipelines.Enumerate()) 
            {
                var outlieredResult = OutlierPipelines[index].Clean(newSpectra);

                // If stage i detects an outlier, transformer i and every later stage are skipped.
                // The returned spectra are the cleaned output of outlier pipeline i.
                if (outlieredResult.OutlierWasDetected)
                {
                    return new PreprocessingResult{
                        Spectra = outlieredResult.CleanedSpectra,
                        DetectedOutlier = outlieredResult.DetectedOutlier
                    };
                }
                // The next stage's outlier check sees the output of this transformer, not the
                // original input.
                newSpectra = transformerPipeline.Transform(outlieredResult.CleanedSpectra);
            }
            return new PreprocessingResult {
                Spectra = newSpectra,
                DetectedOutlier = null
            };
        }

        public PreprocessingResult Preprocess(SpectrumBundle bundle)
        {
            if(bundle == null)
            {
                // The null check runs before the AlignedSpectra constructor is given the bundle.
                throw new ArgumentNullException("bundle");
            }
            var newSpectra = new AlignedSpectra(bundle, overwriteBundle:true);
            
            return Preprocess(newSpectra);
        }

    }
}
