/*
 * Reads encrypted multi-measurements into a bundle of MeasurementDataBrinelix1 records, then
 * builds one spectrum per record with the values copied as they are and no resampling.
 * GetRawMeasurementBundle fills the RawMeasurementList that ComputeSpectra later walks, so a
 * bundle whose list holds any other record type fails in the loop.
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
    /// Schema "T13": like T00 but input must be encrypted and is converted from decrypted bytes.
    /// </summary>
    public class MeasurementAdapter_T13 : MeasurementAdapterBase, IMeasurementAdapter
    {
        private readonly IMeasurementAdapterAuxiliaries _measurementAdapterAux;

        public MeasurementAdapter_T13(IMeasurementAdapterAuxiliaries measurementAdapterAuxiliaries)
        {
            _schemaId = "T13";
            // Not null-checked; a null fails only when a bundle is requested.
            _measurementAdapterAux = measurementAdapterAuxiliaries;
        }

        public async Task<RawMeasurementBundle> GetRawMeasurementBundle(MultiMeasurement multiMeasurement)
        {
            if (multiMeasurement == null)
            {
                throw new MeasurementAdapterException("FRA9005_MultiMeasurementNull");
            }
            // Inverse of T00: unencrypted input is the one rejected as corrupt.
            if (!multiMeasurement.Encrypted)
            {
                throw new MeasurementDataInconsistentException("FRA9004_CannotInterpretCorruptMeasurementData", multiMeasurement.Id);
            }

            // The auxiliaries run this callback for each encoded record; it converts decrypted
            // bytes, where T00 JSON-deserialises the same payload type, so the encrypted flag
            // decides how the bytes are read.
            List<IRawMeasurement> rawMeasurementList = await _measurementAdapterAux.TranslateToRawMeasurementList(
                multiMeasurement,
                b => _measurementAdapterAux.ConvertDecryptedByteArray<MeasurementDataBrinelix1>(b));
            
            // Identity fields and EncodedDataList pass through from the input unchanged, so the
            // bundle carries the encoded data next to the decoded records.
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
        /// Virtual so R13 can relabel. Elements must be MeasurementDataBrinelix1 or the cast
        /// throws.
        /// </summary>
        public virtual Task<List<Spectrum>> ComputeSpectra(RawMeasurementBundle rawMeasurementBundle)
        {
            List<Spectrum> spectra = new List<Spectrum>();

            foreach (MeasurementDataBrinelix1 measurementDataBrinelix1 in rawMeasurementBundle.RawMeasurementList)
            {
                // MeasurementId is fixed at 0 for every spectrum, and all spectra of one bundle
                // share its DeviceId.
                Spectrum spectrum = new Spectrum {
                    MeasurementId = 0,
                    Device = rawMeasurementBundle.DeviceId,

                    Xlabel = "Wavenumber (cm^-1)",
                    Ylabel = "-log(T)"
                };

                // X and Y are filled by separate calls, and their lengths are not checked against
                // each other here.
                spectrum.X.AddRange(measurementDataBrinelix1.GetSpectrumX());
                spectrum.Y.AddRange(measurementDataBrinelix1.GetSpectrumY());

                spectra.Add(spectrum);

            }
            // The work is synchronous; Task.FromResult wraps the finished list so the method fits
            // the async interface and an override can await it.
            return Task.FromResult(spectra);
        }
    }
}
