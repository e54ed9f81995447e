using NIRS_brineLix_Framework.Exceptions;
using NIRS_brineLix_Framework.Models.Bundles;
using NIRS_brineLix_Framework.Models.Helpers;
using NIRS_brineLix_Framework.Models.Measurements;
using NIRS_brineLix_Framework.Models.Measurements.MeasurementDataTypes;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace NIRS_brineLix_Framework.Services.Measurement
{
  /// <summary>
  /// Measurement adapter for device with schema M00.
  /// </summary>
  public class MeasurementAdapter_M00 : MeasurementAdapterBase, IMeasurementAdapter
  {
    internal MeasurementAdapterSettings _settings;
    private readonly IMeasurementAdapterAuxiliaries _measurementAdapterAux;

    public MeasurementAdapter_M00(IMeasurementAdapterAuxiliaries measurementAdapterAuxiliaries)
    {
      _schemaId = "M00";
      _measurementAdapterAux = measurementAdapterAuxiliaries ?? throw new System.ArgumentNullException(nameof(measurementAdapterAuxiliaries));
      _settings = new MeasurementAdapterSettings();
    }

    /// <summary>
    /// Interpretes a given multi-measurement according to its schema into a raw measurement bundle.
    /// </summary>
    /// <param name="multiMeasurement">The multi-measurement object.</param>
    /// <returns>
    /// Instance of RawMeasurementBundle.
    /// </returns>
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
      if (multiMeasurement.Encrypted)
      {
        throw new MeasurementDataInconsistentException("FRA9004_CannotInterpretCorruptMeasurementData", multiMeasurement.Id);
      }

      var rawMeasurementList = await _measurementAdapterAux.TranslateToRawMeasurementList(multiMeasurement, b => _measurementAdapterAux.MPackDeserializeDecodedByteArray<MeasurementDataMessagePacked>(b));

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
    /// Computes a list of Spectrum, each containing the desired x and y axes, and interpolation if needed.
    /// Currently interpolation cannot be derived from the raw measutrement bundle.
    /// </summary>
    /// <param name="rawMeasurementBundle">The raw measurement bundle with data.</param>
    /// <returns></returns>
    public Task<List<Spectrum>> ComputeSpectra(RawMeasurementBundle rawMeasurementBundle)
    {
      var xlabel = SpectralHelper.GetLabel(SpectralDomain.Wavenumber);
      var ylabel = SpectralHelper.GetLabel(_settings.YOrigin);
      if (_settings.YOrigin == SpectralDataType.TransmittedAmplitude)
      {
        ylabel = SpectralHelper.GetLabel(SpectralDataType.Transmittance);
      }
      else if (_settings.YOrigin == SpectralDataType.ReflectedAmplitude)
      {
        ylabel = SpectralHelper.GetLabel(SpectralDataType.Reflectance);
      }

      var spectra = new List<Spectrum>();
      foreach (MeasurementDataMessagePacked dataPackage in rawMeasurementBundle.RawMeasurementList)
      {
        var spectrum = new Spectrum
        {
          MeasurementId = 0,
          Device = rawMeasurementBundle.DeviceId,
          Xlabel = xlabel,
          Ylabel = ylabel,
        };
        spectrum.X.AddRange(dataPackage.GetSpectrumX(_settings.XOrigin));
        spectrum.Y.AddRange(dataPackage.GetSpectrumY(_settings.YOrigin));

        if (_settings.Interpolate)
        {
          SpectraInterpolator.Interp(spectrum, _settings.Interpolation);
        }

        spectra.Add(spectrum);
      }

      return Task.FromResult(spectra);
    }
  }
}
