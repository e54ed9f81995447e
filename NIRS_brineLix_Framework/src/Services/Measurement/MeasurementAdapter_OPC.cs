/*
 * Runs an OPC pass before the inherited R16 spectrum computation, with an R17 variant that also
 * resamples the resulting spectra onto a fixed wavenumber grid. The OPC adapter awaits the OPC
 * service on the raw bundle, then hands that same bundle to the R16 computation. The R17 adapter
 * runs that whole chain, then interpolates each returned spectrum.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using NIRS_brineLix_Framework.Models.Bundles;
using NIRS_brineLix_Framework.Models.Helpers;
using NIRS_brineLix_Framework.Models.Measurements;
using NIRS_brineLix_Framework.Models.Measurements.MeasurementDataTypes;
using NIRS_brineLix_Framework.Services.CalibrationSanity;
using NIRS_brineLix_Framework.Services.OPC;

namespace NIRS_brineLix_Framework.Services.Measurement
{
    public class MeasurementAdapter_OPC : MeasurementAdapter_R16, IMeasurementAdapter
    {
        public MeasurementAdapter_OPC(
            IMeasurementAdapterAuxiliaries measurementAdapterAux,
            IOpcService opcService,
            ICalibrationSanityService calibrationSanityService
        )
            : base(measurementAdapterAux, opcService, calibrationSanityService)
        {
            // This runs after the base constructor, so it replaces the id the R16 constructor set;
            // subclass constructors overwrite it again.
            _schemaId = "OPC";
        }

        /// <summary>
        /// Refer to interface comment
        /// </summary>
        /// <param name="rawMeasurementBundle"></param>
        /// <returns></returns>
        public override async Task<List<Spectrum>> ComputeSpectra(
            RawMeasurementBundle rawMeasurementBundle
        )
        {
            // Awaited first, so the inherited computation starts only once OPC on this bundle has
            // completed.
            await _opcService.PerformOpc(rawMeasurementBundle);
            return await base.ComputeSpectra(rawMeasurementBundle);
        }

        /// <summary>
        /// to be used by OPC_SRS adapter
        /// </summary>
        /// <param name="rawMeasurementBundle"></param>
        /// <returns></returns>
        protected Task<List<Spectrum>> ComputeSpectraWithoutOPC(
            RawMeasurementBundle rawMeasurementBundle
        )
        {
            // Here base binds non-virtually to the R16 computation, so a subclass that has already
            // run OPC can reach it without a second OPC pass.
            return base.ComputeSpectra(rawMeasurementBundle);
        }
    }

    public class MeasurementAdapter_OPC_R17 : MeasurementAdapter_OPC, IMeasurementAdapter
    {
        private InterpolationSettings _interpolationSettings;

        public MeasurementAdapter_OPC_R17(
            IMeasurementAdapterAuxiliaries measurementAdapterAux,
            IOpcService opcService,
            ICalibrationSanityService calibrationSanityService
        )
            : base(measurementAdapterAux, opcService, calibrationSanityService)
        {
            _schemaId = "OPC_R17";
            // The grid runs from 4080 to 6896 in steps of 8, which is a span of 2816 or 352 steps.
            _interpolationSettings = new InterpolationSettings()
            {
                InterpStartWaveNumber = 4080.0, //2.5µm
                InterpEndWaveNumber = 6896.0, //1.45µm
                InterpResolution = 8.0
            };
        }

        /// <summary>
        /// This method hides ComputeSpectra rather than overriding it, so a call made through a
        /// MeasurementAdapter_OPC or R16 reference reaches the virtual OPC override and gets
        /// uninterpolated spectra.
        /// </summary>
        public async new Task<List<Spectrum>> ComputeSpectra(
            RawMeasurementBundle rawMeasurementBundle
        )
        {
            List<Spectrum> spectrumList = await base.ComputeSpectra(rawMeasurementBundle);
            spectrumList.ForEach(spectrum => SpectraInterpolator.Interp(spectrum, _interpolationSettings));
            return spectrumList;
        }
    }
}
