/*
 * Schema R17 keeps R16's reading, relabelling and calibration handling, then resamples every
 * spectrum onto a 4080–6896 cm^-1 grid with step 8.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using NIRS_brineLix_Framework.Models.Bundles;
using NIRS_brineLix_Framework.Models.Components.Decoding;
using NIRS_brineLix_Framework.Models.Helpers;
using NIRS_brineLix_Framework.Models.Measurements;
using NIRS_brineLix_Framework.Services.CalibrationSanity;
using NIRS_brineLix_Framework.Services.OPC;

namespace NIRS_brineLix_Framework.Services.Measurement
{
    public class MeasurementAdapter_R17 : MeasurementAdapter_R16, IMeasurementAdapter
    {
        /// <summary>
        /// The field is internal and not readonly, so code in the assembly can swap the grid before
        /// ComputeSpectra runs; the value is read at call time.
        /// </summary>
        internal InterpolationSettings _interpolationSettings;

        public MeasurementAdapter_R17(
            IMeasurementAdapterAuxiliaries measurementAdapterAuxiliaries,
            IOpcService opcService,
            ICalibrationSanityService calibrationSanityService) : base(
            measurementAdapterAuxiliaries, opcService, calibrationSanityService)
        {
            _schemaId = "R17";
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
            
            // Interpolation runs after the base has relabelled Y, so the labels survive, and (6896
            // - 4080) / 8 + 1 = 353 points are produced per spectrum.
            foreach (Spectrum spectrum in spectra)
            {
                 SpectraInterpolator.Interp(spectrum, _interpolationSettings);
            }
 
            return spectra;
        }    
    }
}
