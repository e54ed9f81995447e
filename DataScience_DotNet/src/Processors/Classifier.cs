/*
 * Gives classifiers label output on top of the predictor pipeline: a spectrum bundle is converted
 * to aligned spectra, run through Predict, and the result is asked for its class names.
 */
using DataScience_DotNet.Models;
using DataScience_DotNet.Processors.Interfaces;
using DataScience_DotNet.Interfaces;
using System.Collections.Generic;
using System.Linq;

namespace DataScience_DotNet.Processors
{
    /// <summary>
    /// Abstract implementation of the <see cref="IClassifier"/> which inheriets from the <see cref="Predictor{TConfig, TProcessor}"/> class.
    /// </summary>
    public abstract class Classifier<TConfig, TProcessor> : Predictor<TConfig,TProcessor>, IClassifier
        where TConfig : IProcessorConfig
        where TProcessor : IConfigurable<TConfig>, IName, new()
    {
        public Classifier() : base() { }

        public Classifier(TConfig config) : base(config) { }

        /// <inheritdoc />
        public IEnumerable<string> Classify(AlignedSpectra spectra)
        {
            // The cast requires the concrete Predict to return a result implementing
            // IClassifierResult, such as BinaryClassifierResult or MulticlassClassifierResult; any
            // other result type throws InvalidCastException.
            var predict = (IClassifierResult) Predict(spectra);
            return predict.Classify();
        }

        /// <inheritdoc />
        public IEnumerable<string> Classify(SpectrumBundle bundle)
        {
            // Same bundle conversion Predictor uses, so both entry points classify identical
            // input.
            var spectra = new AlignedSpectra(bundle, true);
            return Classify(spectra);
        }
    }
}
