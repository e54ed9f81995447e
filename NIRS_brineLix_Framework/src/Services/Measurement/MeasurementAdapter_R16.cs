/*
 * Schema R16 builds on T16: its spectra are relabelled as reflectance, and it overrides
 * calibration handling to validate the calibration data and then attach OPC information. Both
 * services are injected through the constructor and kept for ProcessCalibrationData, and the
 * calibration sanity service must not be null.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using NIRS_brineLix_Framework.Models.Bundles;
using NIRS_brineLix_Framework.Models.Calibration;
using NIRS_brineLix_Framework.Models.Measurements;
using NIRS_brineLix_Framework.Services.CalibrationSanity;
using NIRS_brineLix_Framework.Services.OPC;

namespace NIRS_brineLix_Framework.Services.Measurement
{
    public class MeasurementAdapter_R16 : MeasurementAdapter_T16, IMeasurementAdapter
    {
        protected readonly IOpcService _opcService;
        protected readonly ICalibrationSanityService _calibrationSanityService;

        public MeasurementAdapter_R16(IMeasurementAdapterAuxiliaries measurementAdapterAuxiliaries, IOpcService opcService,
            ICalibrationSanityService calibrationSanityService) : base(measurementAdapterAuxiliaries)
        {
            _schemaId = "R16";
            _opcService = opcService;

            _calibrationSanityService = calibrationSanityService ??
                                        throw new ArgumentNullException(nameof(calibrationSanityService));
        }

        public override async Task<List<Spectrum>> ComputeSpectra(RawMeasurementBundle rawMeasurementBundle)
        {
            List<Spectrum> spectra =  await base.ComputeSpectra(rawMeasurementBundle);
            spectra.ForEach(s=> s.Ylabel = "-log(R)");
            return spectra;
        }

        public override async Task ProcessCalibrationData(CalibrationDataForBlob calibrationDataForBlob)
        {
            // The device id comes from the first calibration entry's encoded measurement, so a
            // null blob, an empty list, or a missing measurement or id all end in null here.
            string deviceId = calibrationDataForBlob?.CalibrationDataList.FirstOrDefault()?.EncodedMeasurement
                ?.DeviceId;
            if (deviceId == null)
            {
                throw new ArgumentNullException("DeviceId not set in calibrationData.");
            }

            // These calls are awaited in order, so the validity check runs to completion on the
            // blob before OPC information is added to the same object.
            await _calibrationSanityService.CheckAndAddValidityToCalibrationData(deviceId, calibrationDataForBlob);
            await _opcService.AddOpcInformationToCalibrationData(deviceId, calibrationDataForBlob);
        }
    }
}
