/*
 * Base for transformers that drop outlying spectra: Clean runs the subclass Transform and flags an
 * outlier whenever fewer spectra come back than went in. The flagged transformer then builds the
 * scoring response, using the config's ScoringResultList when set, else two string results filled
 * from the subclass's description and type getters. Bundle input is converted to aligned spectra
 * first.
 */
using DataScience_DotNet.Helper;
using DataScience_DotNet.Interfaces;
using DataScience_DotNet.Models;
using DataScience_DotNet.Processors.Interfaces;
using DataScience_DotNet.Scorers;
using System;
using System.Collections.Generic;

namespace DataScience_DotNet.Processors
{
    /// <summary>
    /// Provides an abstract basis for implementing the <see cref="IOutlierTransformer{TConfig}"/> pattern.
    /// </summary>
    public abstract class OutlierTransformer<TConfig, TProcessor> : Transformer<TConfig, TProcessor>, IOutlierTransformer<TConfig>
        where TConfig : OutlierTransformerConfig
        where TProcessor : IConfigurable<TConfig>, IName, new()
    {
        public OutlierTransformer() : base() { }

        public OutlierTransformer(TConfig config) : base(config) { }

        public abstract string GetDefaultOutlierDescription();
        public abstract string GetDefaultOutlierType();

        /// <summary>
        /// Rebuilt on each call, so the abstract getters are read when a response is made, not when
        /// the transformer is configured.
        /// </summary>
        public List<ScoringResult> CreateDefaultResultList()
        {
            var res = new List<ScoringResult>();
            res.Add(new ScoringResult()
            {
                Name = "Measurement Outlier",
                Type = ScoringType.String,
                Value = GetDefaultOutlierDescription(),
                Unit = ""
            });

            res.Add(new ScoringResult()
            {
                Name = "Outlier Type",
                Type = ScoringType.String,
                Value = GetDefaultOutlierType(),
                Unit = ""
            });

            return res;
        }

        public ScoringResponse CreateScoringResponse()
        {
            var resultList = CreateDefaultResultList();
            // A configured list replaces the defaults entirely rather than being merged with them;
            // the default list is still built first.
            if (Config.ScoringResultList != null)
                resultList = Config.ScoringResultList;
            return new ScoringResponse()
            {
                ScoringResultList = resultList
            };
        }

        /// <inheritdoc />
        /// <remarks> Creates an <see cref="OutlierResult"/>.</remarks>
        public OutlierResult Clean(AlignedSpectra spectra)
        {
            var cleaned = Transform(spectra);
            // Detection depends only on the spectrum count, so a Transform that changes values but
            // keeps every spectrum reports no outlier; the result refers to this instance.
            var detected = cleaned.NumSpectra < spectra.NumSpectra ? this : null;
            return new OutlierResult()
            {
                CleanedSpectra = cleaned,
                DetectedOutlier = detected
            };
        }

        /// <inheritdoc />
        /// <remarks> The default implementation is to convert <see cref="SpectrumBundle"/> to <see cref="AlignedSpectra"/>.</remarks>
        public OutlierResult Clean(SpectrumBundle bundle)
        {
            // Checked here so a null bundle fails with the parameter name before the
            // AlignedSpectra constructor runs.
            if (bundle == null) 
                throw new ArgumentNullException(nameof(bundle));
            var spectra = new AlignedSpectra(bundle, true);
            return Clean(spectra);
        }
    }
}
