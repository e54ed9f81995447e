/*
 * Adapter for schema Q00 that rejects null or encrypted multi-measurements, has the injected
 * auxiliaries turn the data into MeasurementDataQuanbus records, and packs them with the device
 * and calibration identifiers into a RawMeasurementBundle. ComputeSpectra then turns each record
 * into a transmission spectrum and resamples it onto a fixed cubic-spline grid held in _settings.
 * The two methods share only the schema id, the constant labels and the settings fixed in the
 * constructor.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using NIRS_brineLix_Framework.Exceptions;
using NIRS_brineLix_Framework.Models.Bundles;
using NIRS_brineLix_Framework.Models.Components.Decoding;
using NIRS_brineLix_Framework.Models.Helpers;
using NIRS_brineLix_Framework.Models.Measurements.MeasurementDataTypes;
using NIRS_brineLix_Framework.Models.Measurements;

namespace NIRS_brineLix_Framework.Services.Measurement
{
    public class MeasurementAdapter_Q00 : MeasurementAdapterBase, IMeasurementAdapter
    {
        private readonly IMeasurementAdapterAuxiliaries _measurementAdapterAux;

        private readonly string _xlabel = "Wavenumber (cm^-1)";
        private readonly string _ylabel = "-log(T)";

        private readonly InterpolationSettings _settings;

        public MeasurementAdapter_Q00(IMeasurementAdapterAuxiliaries measurementAdapterAuxiliaries)
        {
            _schemaId = "Q00";

            _measurementAdapterAux = measurementAdapterAuxiliaries ?? throw new System.ArgumentNullException(nameof(measurementAdapterAuxiliaries));
            // A grid from 5900 to 10604 in steps of 8 gives (10604 - 5900) / 8 + 1 = 589 output
            // points per spectrum.
            _settings = new InterpolationSettings
            {
                InterpStartWaveNumber = 5900,
                InterpEndWaveNumber = 10604,
                InterpResolution = 8
            };
        }

        public async Task<RawMeasurementBundle> GetRawMeasurementBundle(MultiMeasurement multiMeasurement)
        {
            if (multiMeasurement == null)
            {
                throw new MeasurementAdapterException("FRA9005_MultiMeasurementNull");
            }
            // Encrypted input is refused here, before any conversion, with the measurement id
            // attached to the error.
            if (multiMeasurement.Encrypted)
            {
                throw new MeasurementDataInconsistentException("FRA9004_CannotInterpretCorruptMeasurementData", multiMeasurement.Id);
            }

            // The lambda has the auxiliaries convert a byte array into MeasurementDataQuanbus.
            List<IRawMeasurement> rawMeasurementList = await _measurementAdapterAux.TranslateToRawMeasurementList(
                multiMeasurement,
                b => _measurementAdapterAux.ConvertDecryptedByteArray<MeasurementDataQuanbus>(b));

            return new RawMeasurementBundle
            {
                CalibrationDataId = multiMeasurement.CalibrationDataId,
                DeviceId = multiMeasurement.DeviceId,
                DeviceConfigIdentity = multiMeasurement.DeviceConfigIdentity,
                SchemaId = _schemaId,
                RawMeasurementList = rawMeasurementList,
                EncodedDataList = multiMeasurement.EncodedDataList
            };
        }

        public Task<List<Spectrum>> ComputeSpectra(RawMeasurementBundle rawMeasurementBundle)
        {
            List<Spectrum> spectra = new List<Spectrum>();

            // The foreach casts each element, so any item that is not MeasurementDataQuanbus
            // raises InvalidCastException.
            foreach (MeasurementDataQuanbus measurementDataQuanbus in rawMeasurementBundle.RawMeasurementList)
            {
                Spectrum spectrum = new Spectrum
                {
                    MeasurementId = 0,
                    Device = rawMeasurementBundle.DeviceId,
                    Xlabel = _xlabel,
                    Ylabel = _ylabel
                };

                spectrum.X.AddRange(measurementDataQuanbus.GetSpectrumX());
                spectrum.Y.AddRange(measurementDataQuanbus.GetSpectrumY());

                // Replaces X and Y in place and throws if the raw X range does not cover the whole
                // grid.
                SpectraInterpolator.Interp(spectrum, _settings);

                spectra.Add(spectrum);
            }

            // The work is synchronous, so the list is returned as an already completed task.
            return Task.FromResult(spectra);
        }
    }
}
