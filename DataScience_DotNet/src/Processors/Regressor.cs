/*
 * Gives regressors numeric output over the predictor pipeline: bundle input is converted to
 * aligned spectra, predicted, and read back as one value per sample.
 */
using DataScience_DotNet.Models;
using DataScience_DotNet.Processors.Interfaces;
using DataScience_DotNet.Interfaces;
using System.Collections.Generic;
using System.Linq;

namespace DataScience_DotNet.Processors
{
    /// <summary>
    /// Abstract implementation of the <see cref="IRegressor"/> which inheriets from the <see cref="Predictor{TConfig, TProcessor}"/> class.
    /// </summary>
    public abstract class Regressor<TConfig, TProcessor> : Predictor<TConfig,TProcessor>, IRegressor
        where TConfig : IProcessorConfig
        where TProcessor : IConfigurable<TConfig>, IName, new()
    {
        public Regressor() : base() { }

        public Regressor(TConfig config) : base(config) { }


        /// <inheritdoc />
        public IEnumerable<double> Regress(AlignedSpectra spectra)
        {
            // The cast requires the concrete Predict to return a RegressorResult or a subclass of
            // it; any other result type throws InvalidCastException.
            var predict = (RegressorResult)Predict(spectra);
            return predict.Regress();
        }

        /// <inheritdoc />
        public IEnumerable<double> Regress(SpectrumBundle bundle)
        {
            // Same bundle conversion Predictor uses, so both entry points regress identical input.
            var spectra = new AlignedSpectra(bundle, true);
            return Regress(spectra);
        }
    }
}
