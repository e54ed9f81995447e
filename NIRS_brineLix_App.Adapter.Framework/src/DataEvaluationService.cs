/*
 * Bridges the app's measurement and calibration models to the framework's measurement adapters.
 * Each public method converts app models into framework models with the extension methods, asks
 * IMeasurementAdapterFactory for an adapter keyed by a device identifier, runs the adapter's async
 * steps in order, and converts the result back. A framework CustomBaseException is rethrown as a
 * DataEvaluationException, and other exceptions pass through unchanged.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using NIRS_brineLix_App.Adapter.Framework.Extensions;
using NIRS_brineLix_App.Models.Calibration;
using NIRS_brineLix_App.Models.Measurement;
using NIRS_brineLix_App.Models.Spectrum;
using NIRS_brineLix_App.Models.Validation;
using NIRS_brineLix_App.Services.DataEvaluation;
using NIRS_brineLix_Framework.Exceptions;
using NIRS_brineLix_Framework.Services.Measurement;

namespace NIRS_brineLix_App.Adapter.Framework
{

    public class DataEvaluationService : IDataEvaluationService
    {
        private readonly IMeasurementAdapterFactory _measurementAdapterFactory;


        public DataEvaluationService(IMeasurementAdapterFactory measurementAdapterFactory)
        {
            Preconditions.ThrowIfNull(measurementAdapterFactory, nameof(measurementAdapterFactory));
            _measurementAdapterFactory = measurementAdapterFactory;
        }

        /// <summary>
        /// The raw measurement bundle is fetched first because the adapter's ComputeSpectra works
        /// on that bundle rather than on the encoded result. Each returned spectrum maps to one
        /// ProcessedSpectrum, in the same order.
        /// </summary>
        public async Task<List<ProcessedSpectrum>> ComputeSpectra(MultiMeasurementResult multiMeasurementResult)
        {
            try
            {
                var measurementAdapter = await _measurementAdapterFactory.Create(multiMeasurementResult.HardwareIdentifier);
                var rawMeasurementBundle = await measurementAdapter.GetRawMeasurementBundle(multiMeasurementResult.ConvertToMultiMeasurement());
                var spectra = await measurementAdapter.ComputeSpectra(rawMeasurementBundle);
                return spectra.Select(spectrum => spectrum.ConvertToProcessedSpectrum()).ToList();
            }
            catch (CustomBaseException e)
            {
                throw e.ConvertToDataEvaluationException();
            }
        }

        public async Task<ReasonedValidity> ValidateCalibration(CalibrationData calibrationData)
        {
            try
            {
                var calibrationDataForBlob = calibrationData.ConvertToCalibrationData().PrepareForBlob();
                var deviceId = calibrationDataForBlob.ExtractDeviceId();
                var measurementAdapter = await _measurementAdapterFactory.Create(deviceId);
                // Fills every item's RawMeasurementList before ProcessCalibrationData runs, so
                // processing gets raw data for each item.
                await calibrationDataForBlob.FillRawMeasurementList(measurementAdapter);
                await measurementAdapter.ProcessCalibrationData(calibrationDataForBlob);
                // Validity is read from the object that ProcessCalibrationData was given. If it is
                // still null, the answer is NotValidatable rather than valid or invalid.
                return calibrationDataForBlob.Validity?.ConvertToReasonedValidity() ?? ReasonedValidity.NotValidatable();
            }
            catch (CustomBaseException e)
            {
                throw e.ConvertToDataEvaluationException();
            }

        }
    }
}
