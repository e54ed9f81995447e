/*
 * Decodes encrypted multi-measurements into MeasurementDataBrinelix2Opc records and builds one
 * spectrum per record, with no resampling. Both public methods are virtual: R16 calls
 * base.ComputeSpectra and then rewrites each Ylabel. The constructor sets _schemaId before a
 * subclass constructor body runs, and R16 replaces it afterwards, so the bundle is stamped with
 * the most derived schema id.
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
    /// Schema "T16": encrypted records converted as MeasurementDataBrinelix2Opc; base of the T17
    /// and R16 families.
    /// </summary>
    public class MeasurementAdapter_T16 : MeasurementAdapterBase, IMeasurementAdapter
    {
        /// <summary>
        /// Private, so a subclass can reuse this decoding only by calling the inherited methods.
        /// </summary>
        private readonly IMeasurementAdapterAuxiliaries _measurementAdapterAux;

        public MeasurementAdapter_T16(IMeasurementAdapterAuxiliaries measurementAdapterAuxiliaries)
        {
            _schemaId = "T16";
            // Unlike T00 and T13, a null auxiliaries object fails here at construction, and
            // subclasses such as R16 that pass it through base() get the same check.
            _measurementAdapterAux = measurementAdapterAuxiliaries ?? throw new System.ArgumentNullException(nameof(measurementAdapterAuxiliaries));
        }

        /// <summary>
        /// Virtual, unlike T00 and T13, so subclasses may change decoding.
        /// </summary>
        public virtual async Task<RawMeasurementBundle> GetRawMeasurementBundle(MultiMeasurement multiMeasurement)
        {
            if (multiMeasurement == null)
            {
                throw new MeasurementAdapterException("FRA9005_MultiMeasurementNull");
            }
            // Only encrypted input is accepted.
            if (!multiMeasurement.Encrypted)
            {
                throw new MeasurementDataInconsistentException("FRA9004_CannotInterpretCorruptMeasurementData", multiMeasurement.Id);
            }

            // The callback converts decrypted bytes into MeasurementDataBrinelix2Opc;
            // ComputeSpectra casts to this same type, so changing one without the other breaks its
            // loop.
            List<IRawMeasurement> rawMeasurementList = await _measurementAdapterAux.TranslateToRawMeasurementList(
                multiMeasurement,
                b => _measurementAdapterAux.ConvertDecryptedByteArray<MeasurementDataBrinelix2Opc>(b));
            
            // SchemaId is read from the field when this runs, so an R16 instance produces "R16"
            // here, while the identity fields and EncodedDataList are copied from the input.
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
        /// Subclasses relabel or resample this output. Every element must be
        /// MeasurementDataBrinelix2Opc or the cast throws.
        /// </summary>
        public virtual Task<List<Spectrum>> ComputeSpectra(RawMeasurementBundle rawMeasurementBundle)
        {
            List<Spectrum> spectra = new List<Spectrum>();

            foreach (MeasurementDataBrinelix2Opc measurementDataBrinelix2Opc in rawMeasurementBundle.RawMeasurementList)
            {
                // "-log(T)" is the transmission label; R16 overwrites it with "-log(R)" after this
                // method returns.
                Spectrum spectrum = new Spectrum {
                    MeasurementId = 0,
                    Device = rawMeasurementBundle.DeviceId,

                    Xlabel = "Wavenumber (cm^-1)",
                    Ylabel = "-log(T)"
                };

                // X and Y come from separate calls, and their lengths are not checked against each
                // other here.
                spectrum.X.AddRange(measurementDataBrinelix2Opc.GetSpectrumX());
                spectrum.Y.AddRange(measurementDataBrinelix2Opc.GetSpectrumY());

                spectra.Add(spectrum);

            }
            // Computed synchronously and wrapped with Task.FromResult so overrides can await the
            // base result.
            return Task.FromResult(spectra);
        }
    }
}
