/*
 * Base for predictors: each input form is narrowed to a matrix before reaching the one abstract
 * Predict, going bundle to aligned spectra, aligned spectra to feature matrix, and feature matrix
 * to its X matrix. Every overload is virtual, so a subclass can step in at any level.
 */
using MathNet.Numerics.LinearAlgebra;
using DataScience_DotNet.Models;
using DataScience_DotNet.Processors.Interfaces;
using DataScience_DotNet.Interfaces;

namespace DataScience_DotNet.Processors
{
    /// <summary>
    /// Is the abstract implementation of <see cref="IPredictor{TConfig, TPredictorResult}"/>.
    /// </summary>
    public abstract class Predictor<TConfig, TProcessor> : Processor<TConfig, TProcessor>, IPredictor<TConfig, IPredictorResult>
        where TConfig : IProcessorConfig
        where TProcessor : IConfigurable<TConfig>, IName, new()
    {
        public Predictor() : base() { }

        public Predictor(TConfig config) : base(config) { }

        /// <inheritdoc />
        public abstract IPredictorResult Predict(Matrix<double> X);

        /// <inheritdoc />
        public virtual IPredictorResult Predict(FeatureMatrix features)
        {
            return Predict(features.X);
        }

        /// <inheritdoc />
        public virtual IPredictorResult Predict(AlignedSpectra spectra)
        {
            // Goes through the FeatureMatrix overload rather than straight to the matrix, so an
            // override of that overload still applies to spectra input.
            return Predict((FeatureMatrix)spectra);
        }

        public virtual IPredictorResult Predict(SpectrumBundle bundle)
        {
            // Bundle input reaches the matrix overload via both overloads above.
            var spectra = new AlignedSpectra(bundle, true);
            return Predict(spectra);
        }
    }
}
