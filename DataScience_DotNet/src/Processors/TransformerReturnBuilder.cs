/*
 * Lets a transform state only what it changed about the input spectra: the With methods record
 * replacements for the matrix, frequency axis and units, and Update builds new aligned spectra
 * taking each unset part from the original. The implicit conversion lets a transform return the
 * builder where AlignedSpectra is expected.
 */
using DataScience_DotNet.Models;
using MathNet.Numerics.LinearAlgebra;

namespace DataScience_DotNet.Processors
{
    public class TransformerReturnBuilder
    {
        /// <summary>
        /// Null, or no value for the nullable units, means the original part is kept.
        /// </summary>
        private Matrix<double> _XUpdate;
        private Vector<double> _FreqUpdate;
        private SpectralUnit? _SpectralUnitUpdate;
        private FrequencyUnit? _FreqUnitUpdate;

        public AlignedSpectra Spectra { get; init; }

        public TransformerReturnBuilder(AlignedSpectra spectra)
        {
            Spectra = spectra;
        }

        public TransformerReturnBuilder WithUpdatedX(Matrix<double> X)
        {
            _XUpdate = X;
            return this;
        }

        public TransformerReturnBuilder WithUpdatedFreq(Vector<double> Freq)
        {
            _FreqUpdate = Freq;
            return this;
        }

        public TransformerReturnBuilder WithUpdatedSpectralUnit(SpectralUnit spectralUnit)
        {
            _SpectralUnitUpdate = spectralUnit;
            return this;
        }

        public TransformerReturnBuilder WithUpdatedFrequencyUnit(FrequencyUnit freqUnit)
        {
            _FreqUnitUpdate = freqUnit;
            return this;
        }

        /// <summary>
        /// With only WithUpdatedX called, Freq, FreqUnit and SpecUnit all come from Spectra.
        /// </summary>
        public AlignedSpectra Update()
        {
            var x = _XUpdate == null ? Spectra.X : _XUpdate;
            var freq = _FreqUpdate == null ? Spectra.Freq : _FreqUpdate;
            var freqUnit = _FreqUnitUpdate == null ? Spectra.FreqUnit : _FreqUnitUpdate.Value;
            var specUnit = _SpectralUnitUpdate == null ? Spectra.SpecUnit : _SpectralUnitUpdate.Value;
            return new AlignedSpectra(x, freq, freqUnit, specUnit);
        }

        /// <summary>
        /// Each conversion calls Update again and builds a new AlignedSpectra.
        /// </summary>
        public static implicit operator AlignedSpectra(TransformerReturnBuilder builder) => builder.Update();
    }
}
