using NIRS_brineLix_Framework.Models.Bundles;
using NIRS_brineLix_Framework.Models.Calibration;
using NIRS_brineLix_Framework.Services.RawMeasurementStorage;
using System;
using System.Threading.Tasks;

namespace NIRS_brineLix_Framework.Services.Measurement
{
  /// <summary>
  /// Common base of all measurement adapters.
  /// </summary>
  public class MeasurementAdapterBase
  {
    protected string _schemaId;
    private readonly string _containerName = "measurements";

    /// <summary>
    /// Returns the schema id of the adapter.
    /// </summary>
    /// <returns>The schema id.</returns>
    public string GetSchema()
    {
      if (_schemaId == null)
      {
        throw new ArgumentNullException("SchemaId not defined.");
      }
      return _schemaId;
    }

    /// <summary>
    /// Stores the raw measurement bundle as JSON in the measurement container.
    /// </summary>
    /// <param name="rawMeasurementBundle">The raw measurement bundle.</param>
    /// <param name="rawMeasurementStorageService">The storage service.</param>
    /// <returns></returns>
    public virtual async Task<string> Store(RawMeasurementBundle rawMeasurementBundle, IRawMeasurementStorageService rawMeasurementStorageService)
    {
      return await rawMeasurementStorageService?.StoreObjectAsJsonOnBlob(rawMeasurementBundle, _containerName, null);
    }

    /// <summary>
    /// Processes the calibration data; no processing by default.
    /// </summary>
    /// <param name="calibrationDataForBlob">The calibration data.</param>
    /// <returns></returns>
    public virtual async Task ProcessCalibrationData(CalibrationDataForBlob calibrationDataForBlob)
    {
    }
  }
}
