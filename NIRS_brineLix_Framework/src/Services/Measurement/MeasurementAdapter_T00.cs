/*
 * Schema T00 adapter: GetRawMeasurementBundle checks the multi-measurement, has the auxiliaries
 * turn the data into MeasurementDataBrinelix1 records, and bundles them with the device and
 * calibration identifiers. ComputeSpectra then copies each record's X and Y into a Spectrum with
 * transmission labels. R00 chains onto ComputeSpectra and inherits the bundle step unchanged.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using NIRS_brineLix_Framework.Exceptions;
using NIRS_brineLix_Framework.Models.Bundles;
using NIRS_brineLix_Framework.Models.Components.Decoding;
using NIRS_brineLix_Framework.Models.Measurements;
using NIRS_brineLix_Framework.Models.Measurements.MeasurementDataTypes;

namespace NIRS_brineLix_Framework.Services.Measurement
{
    /// <summary>
    /// Schema "T00": unencrypted records JSON-deserialised as MeasurementDataBrinelix1, no
    /// resampling.
    /// </summary>
    public class MeasurementAdapter_T00 : MeasurementAdapterBase, IMeasurementAdapter
    {
        /// <summary>
        /// The field is private, so subclasses reach the auxiliaries only through this class's
        /// methods.
        /// </summary>
        private readonly IMeasurementAdapterAuxiliaries _measurementAdapterAux;
        
        public MeasurementAdapter_T00(IMeasurementAdapterAuxiliaries measurementAdapterAuxiliaries)
        {
            _schemaId = "T00";
            _measurementAdapterAux = measurementAdapterAuxiliaries;
        }

        public async Task<RawMeasurementBundle> GetRawMeasurementBundle(MultiMeasurement multiMeasurement)
        {
            if (multiMeasurement == null)
            {
                throw new MeasurementAdapterException("FRA9005_MultiMeasurementNull");
            }
            // Encrypted data is rejected before translation instead of being passed to the JSON
            // deserialiser.
            if (multiMeasurement.Encrypted)
            {
                throw new MeasurementDataInconsistentException("FRA9004_CannotInterpretCorruptMeasurementData", multiMeasurement.Id);
            }

            // The lambda has the auxiliaries JSON-deserialise a decoded byte array into
            // MeasurementDataBrinelix1.
            List<IRawMeasurement> rawMeasurementList = await _measurementAdapterAux.TranslateToRawMeasurementList(
                multiMeasurement,
                    b => _measurementAdapterAux.JsonDeserializeDecodedByteArray<MeasurementDataBrinelix1>(b));
            
            // EncodedDataList is carried through alongside the decoded list, and SchemaId takes
            // the value the most-derived constructor set, e.g. "R00" for the R00 subclass.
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
 
        /// <summary>
        /// Virtual so reflectance subclasses can relabel the output. Every list element must be
        /// MeasurementDataBrinelix1 or the foreach cast throws.
        /// </summary>
        public virtual Task<List<Spectrum>> ComputeSpectra(RawMeasurementBundle rawMeasurementBundle)
        {
            List<Spectrum> spectra = new List<Spectrum>();

            foreach (MeasurementDataBrinelix1 measurementDataBrinelix1 in rawMeasurementBundle.RawMeasurementList)
            {
                // MeasurementId is always 0 here and the labels are fixed, though R00 later
                // overwrites Ylabel.
                Spectrum spectrum = new Spectrum {
                    MeasurementId = 0,
                    Device = rawMeasurementBundle.DeviceId,

                    Xlabel = "Wavenumber (cm^-1)",
                    Ylabel = "-log(T)"
                };

                spectrum.X.AddRange(measurementDataBrinelix1.GetSpectrumX());
                spectrum.Y.AddRange(measurementDataBrinelix1.GetSpectrumY());

                spectra.Add(spectrum);

            }
            // Nothing is awaited here, so the finished list is wrapped in a completed task.
            return Task.FromResult(spectra);
        }
    }
}
