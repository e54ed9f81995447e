/*
 * Adapter for schema M01: it reuses all of M00's decoding and spectrum building but reads x as
 * wavelength and y as reflected amplitude.
 */
using NIRS_brineLix_Framework.Models.Helpers;

namespace NIRS_brineLix_Framework.Services.Measurement
{
  /// <summary>
  /// Measurement adapter for device with schema M01.
  /// </summary>
  /// <seealso cref="NIRS_brineLix_Framework.Services.Measurement.MeasurementAdapter_M00" />
  public class MeasurementAdapter_M01 : MeasurementAdapter_M00, IMeasurementAdapter
  {
    public MeasurementAdapter_M01(IMeasurementAdapterAuxiliaries measurementAdapterAuxiliaries) : base(measurementAdapterAuxiliaries)
    {
      _schemaId = "M01";
      // With ReflectedAmplitude, M00's ComputeSpectra labels the y axis as reflectance.
      _settings = new MeasurementAdapterSettings() { XOrigin = SpectralDomain.Wavelength, YOrigin = SpectralDataType.ReflectedAmplitude };
    }
  }
}
