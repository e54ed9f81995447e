/*
 * Schema S03 takes the spectra of the N00 adapter and resamples each one onto a fixed cubic-spline
 * grid.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using NIRS_brineLix_Framework.Models.Bundles;
using NIRS_brineLix_Framework.Models.Helpers;
using NIRS_brineLix_Framework.Models.Measurements;

namespace NIRS_brineLix_Framework.Services.Measurement
{
    public class MeasurementAdapter_S03 : MeasurementAdapter_N00, IMeasurementAdapter
    {
        public MeasurementAdapter_S03(IMeasurementAdapterAuxiliaries measurementAdapterAuxiliaries) : base(
            measurementAdapterAuxiliaries)
        {
            _schemaId = "S03";
        }

        public override async Task<List<Spectrum>> ComputeSpectra(RawMeasurementBundle rawMeasurementBundle)
        {
            List<Spectrum> spectra = await base.ComputeSpectra(rawMeasurementBundle);
            
            // The settings are built afresh on every call: 4680 to 5700 at step 4 gives (5700 -
            // 4680) / 4 + 1 = 256 points, and the raw data must cover that whole range or Interp
            // throws.
            InterpolationSettings interpolationSettings = new InterpolationSettings
            {
                InterpStartWaveNumber = 4680,
                InterpEndWaveNumber = 5700,
                InterpResolution = 4
            };
            
            foreach (Spectrum spectrum in spectra)
            {
                 SpectraInterpolator.Interp(spectrum, interpolationSettings);
            }
            
            return spectra;
        }
    }
}
