/*
 * Schema T17 takes T16's spectra and resamples each one onto the grid in _interpolationSettings,
 * which is 4080–6896 cm^-1 at step 8 unless a subclass replaces it.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using NIRS_brineLix_Framework.Models.Bundles;
using NIRS_brineLix_Framework.Models.Components.Decoding;
using NIRS_brineLix_Framework.Models.Helpers;
using NIRS_brineLix_Framework.Models.Measurements;

namespace NIRS_brineLix_Framework.Services.Measurement
{
    public class MeasurementAdapter_T17 : MeasurementAdapter_T16, IMeasurementAdapter
    {
        /// <summary>
        /// The T17.1 and T17.2 constructors reassign this field after this constructor runs, so
        /// their grids win.
        /// </summary>
        internal InterpolationSettings _interpolationSettings;

        public MeasurementAdapter_T17(IMeasurementAdapterAuxiliaries measurementAdapterAuxiliaries) : base(
            measurementAdapterAuxiliaries)
        {
            _schemaId = "T17";
            _interpolationSettings = new InterpolationSettings
            {
                InterpStartWaveNumber = 4080,
                InterpEndWaveNumber = 6896,
                InterpResolution = 8
            };
        }
        
        public override async Task<List<Spectrum>> ComputeSpectra(RawMeasurementBundle rawMeasurementBundle)
        {
            List<Spectrum> spectra = await base.ComputeSpectra(rawMeasurementBundle);
            
            foreach (Spectrum spectrum in spectra)
            {
                 // Each spectrum is replaced in place by 353 resampled points for the default
                 // grid.
                 SpectraInterpolator.Interp(spectrum, _interpolationSettings);
            }
 
            return spectra;
        }
    }
}
