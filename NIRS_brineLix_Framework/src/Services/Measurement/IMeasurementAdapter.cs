/*
 * Per-device measurement handling that unpacks a MultiMeasurement into a RawMeasurementBundle and
 * computes spectra from that bundle. It also reports the schema, stores the bundle through a
 * supplied storage service (returning a string) and processes calibration data. Instances come
 * from IMeasurementAdapterFactory.Create for a device id.
 */
using NIRS_brineLix_Framework.Models.Bundles;
using NIRS_brineLix_Framework.Models.Calibration;
using NIRS_brineLix_Framework.Models.Measurements;
using NIRS_brineLix_Framework.Services.RawMeasurementStorage;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace NIRS_brineLix_Framework.Services.Measurement
{
    public interface IMeasurementAdapter  
    {
        Task<RawMeasurementBundle> GetRawMeasurementBundle(MultiMeasurement multiMeasurement);
        Task<List<Spectrum>> ComputeSpectra(RawMeasurementBundle rawMeasurementBundle);
        string GetSchema();
        Task<string> Store(RawMeasurementBundle rawMeasurementBundle, IRawMeasurementStorageService rawMeasurementStorageService);
        Task ProcessCalibrationData(CalibrationDataForBlob calibrationDataForBlob);
    }
}
