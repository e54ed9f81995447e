/*
 * Implements the framework's raw-measurement storage interface without storing anything. The store
 * and cache-fill methods return a completed task with an empty string. Reading the cache gives an
 * empty list whatever number of files is asked for. GetOpcCalibrationFromBlob gives null for every
 * id, so its callers must handle a null result.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using NIRS_brineLix_Framework.Models.Calibration;
using NIRS_brineLix_Framework.Services.RawMeasurementStorage;
using LogLevel = NIRS_brineLix_App.Models.Logging.LogLevel;

namespace NIRS_brineLix_App.Adapter.Framework.Implementations
{
    public class RawMeasurementStorageService : IRawMeasurementStorageService
    {
        public Task<string> StoreObjectAsJsonOnBlob(object obj, string container, string path = null)
        {
            return Task.FromResult(string.Empty);
        }

        public Task<string> StoreByteArrayAsByteArrayOnBlob(byte[] byteArray, string container, string path = null)
        {
            return Task.FromResult(string.Empty);
        }
        public Task<string> FillMeasurementCache(object obj, string container, string path)
        {
            return Task.FromResult(string.Empty);
        }

        public Task<List<T>> ReadMeasurementCacheAsListOf<T>(string container, string path, int numberOfFiles)
        {
            return Task.FromResult(new List<T>());
        }

        public  Task<OpcCalibration> GetOpcCalibrationFromBlob(int calibrationDataId)
        {
            return Task.FromResult<OpcCalibration>(null);
        }
    }
}
