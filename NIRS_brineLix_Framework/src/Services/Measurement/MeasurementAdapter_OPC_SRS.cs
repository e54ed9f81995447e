/*
 * Inserts spectral resolution standardization between OPC and the R16 spectrum computation, using
 * per-device SRS data read from the device info service. The adapter fetches the device setup and
 * throws if it has no SRS data. It then runs OPC on the raw bundle and standardizes each raw
 * measurement, which must be a MeasurementDataBrinelix2Opc or the cast throws. Only then does it
 * call the inherited computation that skips OPC. The R17 variant runs that chain, then resamples
 * every resulting spectrum onto a fixed wavenumber grid.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using NIRS_brineLix_Framework.Exceptions;
using NIRS_brineLix_Framework.Models.Bundles;
using NIRS_brineLix_Framework.Models.Devices;
using NIRS_brineLix_Framework.Models.Helpers;
using NIRS_brineLix_Framework.Models.Measurements;
using NIRS_brineLix_Framework.Models.Measurements.MeasurementDataTypes;
using NIRS_brineLix_Framework.Services.CalibrationSanity;
using NIRS_brineLix_Framework.Services.Info;
using NIRS_brineLix_Framework.Services.OPC;

namespace NIRS_brineLix_Framework.Services.Measurement
{
    public class MeasurementAdapter_OPC_SRS : MeasurementAdapter_OPC, IMeasurementAdapter
    {
        protected readonly IDeviceInfoService _deviceInfoService;

        public MeasurementAdapter_OPC_SRS(
            IMeasurementAdapterAuxiliaries measurementAdapterAux,
            IDeviceInfoService deviceInfoService,
            IOpcService opcService,
            ICalibrationSanityService calibrationSanityService
        )
            : base(measurementAdapterAux, opcService, calibrationSanityService)
        {
            // This overwrites the id set by the R16 and OPC constructors, which run first.
            _schemaId = "OPC_SRS";
            _deviceInfoService = deviceInfoService;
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
            var deviceSetup = await _deviceInfoService.GetDeviceSetup(rawMeasurementBundle.DeviceId);
            // A missing device setup and a setup without SRS data both yield null here, so both
            // raise the same exception.
            var srs = deviceSetup?.SRS;
            if (srs == null)
            {
                // The exception carries the device id and config identity. Because it is thrown
                // before OPC, no OPC pass runs for a device without SRS data.
                throw new MeasurementAdapterException(
                    "FRA9006_CouldNotReadSrsInformationFromDatabase",
                    rawMeasurementBundle.DeviceId, rawMeasurementBundle.DeviceConfigIdentity
                );
            }

            /* Perform OPC */

            await _opcService.PerformOpc(rawMeasurementBundle);
        

            /* perform spectral resolution standardization */
            rawMeasurementBundle.RawMeasurementList.ForEach(
                r =>
                {
                    ((MeasurementDataBrinelix2Opc)r).Standardize(srs);
                }
            );

            // This takes the OPC-free path because OPC already ran above. Calling
            // base.ComputeSpectra instead would run OPC again, after standardization.
            return await base.ComputeSpectraWithoutOPC(rawMeasurementBundle);
        }
    }

    public class MeasurementAdapter_OPC_SRS_R17 : MeasurementAdapter_OPC_SRS, IMeasurementAdapter
    {
        private InterpolationSettings _interpolationSettings;

        public MeasurementAdapter_OPC_SRS_R17(
            IMeasurementAdapterAuxiliaries measurementAdapterAux,
            IDeviceInfoService deviceInfoService,
            IOpcService opcService,
            ICalibrationSanityService calibrationSanityService
        )
            : base(measurementAdapterAux, deviceInfoService, opcService, calibrationSanityService)
        {
            _schemaId = "OPC_SRS_R17";
            // Uses the same grid as the non-SRS R17 adapter: 4080 to 6896 in steps of 8.
            _interpolationSettings = new InterpolationSettings()
            {
                InterpStartWaveNumber = 4080.0, //2.5µm
                InterpEndWaveNumber = 6896.0, //1.45µm
                InterpResolution = 8.0
            };
        }

        /// <summary>
        /// This method hides ComputeSpectra rather than overriding it, so a call made through a
        /// MeasurementAdapter_OPC_SRS reference skips this interpolation.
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
