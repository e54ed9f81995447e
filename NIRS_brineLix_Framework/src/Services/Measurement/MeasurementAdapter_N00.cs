/*
 * Turns unencrypted N00 multi-measurements into raw measurement bundles and spectra.
 * GetRawMeasurementBundle has each Base64 entry decoded and its bytes parsed as UTF-8 JSON into
 * MeasurementDataBrinelixNirOne1 through the shared auxiliaries. ComputeSpectra later casts the
 * stored list back to that type and copies each object's axes into a Spectrum. Both calls depend
 * on the same concrete element type.
 */
using NIRS_brineLix_Framework.Exceptions;
using NIRS_brineLix_Framework.Models.Bundles;
using NIRS_brineLix_Framework.Models.Measurements;
using NIRS_brineLix_Framework.Models.Measurements.MeasurementDataTypes;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace NIRS_brineLix_Framework.Services.Measurement
{
  /// <summary>
  /// MeasurementAdapter for device with schema N00.
  /// </summary>
  public class MeasurementAdapter_N00 : MeasurementAdapterBase, IMeasurementAdapter
  {
    private readonly IMeasurementAdapterAuxiliaries _measurementAdapterAux;
    

    public MeasurementAdapter_N00(IMeasurementAdapterAuxiliaries measurementAdapterAuxiliaries)
    {
      _measurementAdapterAux = measurementAdapterAuxiliaries ?? throw new System.ArgumentNullException(nameof(measurementAdapterAuxiliaries));
      _schemaId = "N00";
    }

    /// <summary>
    /// Translates the given multi-measurement into raw measurement bundle object of derived class.
    /// </summary>
    /// <param name="multiMeasurement">The multi-measurement object to translate.</param>
    /// <returns>The corresponding measurement bundle.</returns>
    /// <exception cref="NIRS_brineLix_Framework.Exceptions.MeasurementAdapterException">
    /// FRA9005_MultiMeasurementNull
    /// or
    /// FRA9004_CannotInterpretCorruptMeasurementData
    /// </exception>
    public async Task<RawMeasurementBundle> GetRawMeasurementBundle(MultiMeasurement multiMeasurement)
    {
      if (multiMeasurement == null)
      {
        throw new MeasurementAdapterException("FRA9005_MultiMeasurementNull");
      }
      // Encrypted payloads are refused here instead of being decrypted, so this adapter never uses
      // the auxiliaries' AES and CRC path.
      if (multiMeasurement.Encrypted)
      {
        throw new MeasurementDataInconsistentException("FRA9004_CannotInterpretCorruptMeasurementData", multiMeasurement.Id);
      }

      // Entries are converted in order, so index n of the raw list matches index n of
      // EncodedDataList. A payload that deserializes to null, such as the JSON literal null, makes
      // the auxiliaries throw FRA9010.
      var rawMeasurementList = await _measurementAdapterAux.TranslateToRawMeasurementList(multiMeasurement, b => _measurementAdapterAux.JsonDeserializeDecodedByteArray<MeasurementDataBrinelixNirOne1>(b));

      // The original Base64 strings are kept next to the parsed objects, so the bundle can be
      // stored with its source data.
      return new RawMeasurementBundle
      {
        CalibrationDataId = multiMeasurement.CalibrationDataId,
        DeviceId = multiMeasurement.DeviceId,
        DeviceConfigIdentity = multiMeasurement.DeviceConfigIdentity,
        SchemaId = _schemaId,
        RawMeasurementList = rawMeasurementList,
        EncodedDataList = multiMeasurement.EncodedDataList,
      };
    }
  
    /// <summary>
    /// Constructs a spectrum object from a raw measurement bundle.
    /// </summary>
    /// <param name="rawMeasurementBundle">The measurement bundle containing all raw measurements.</param>
    /// <returns>List<Spectrum></returns>
    public virtual Task<List<Spectrum>> ComputeSpectra(RawMeasurementBundle rawMeasurementBundle)
    {
      var spectra = new List<Spectrum>();
      // The explicit element type in the foreach acts as a cast, so any list element that is not
      // MeasurementDataBrinelixNirOne1 throws InvalidCastException.
      foreach (MeasurementDataBrinelixNirOne1 dataPackage in rawMeasurementBundle.RawMeasurementList)
      {
        // The axis labels are fixed and no interpolation is applied, unlike the settings-driven
        // M00 adapter.
        var spectrum = new Spectrum
        {
          MeasurementId = 0,
          Device = rawMeasurementBundle.DeviceId,
          Xlabel = "Wavenumber (cm^-1)",
          Ylabel = "-log(R)",
        };

        spectrum.X.AddRange(dataPackage.GetSpectrumX());
        spectrum.Y.AddRange(dataPackage.GetSpectrumY());

        spectra.Add(spectrum);
      }
      // No asynchronous work happens here, so the list is wrapped in a task that has already
      // completed.
      return Task.FromResult(spectra);

    }
  }
}
