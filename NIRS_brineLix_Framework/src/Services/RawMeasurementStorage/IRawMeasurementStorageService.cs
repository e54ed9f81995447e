/*
 * Async blob-storage access. It can store an object as JSON or a byte array in a container under
 * an optional path, and it can fill a measurement cache and read it back. It also loads a
 * calibration's OpcCalibration by id. The store and fill methods return a string.
 */
using NIRS_brineLix_Framework.Models.Calibration;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace NIRS_brineLix_Framework.Services.RawMeasurementStorage
{
    public interface IRawMeasurementStorageService
    {
        Task<string> StoreObjectAsJsonOnBlob(object obj, string container, string path = null);
        Task<string> StoreByteArrayAsByteArrayOnBlob(byte[] byteArray, string container, string path = null);
        Task<string> FillMeasurementCache(object obj, string container, string path);
        /// <summary>
        /// Reads numberOfFiles cache entries from the given container and path as a typed list.
        /// </summary>
        Task<List<T>> ReadMeasurementCacheAsListOf<T>(string container, string path, int numberOfFiles);
        Task<OpcCalibration> GetOpcCalibrationFromBlob(int calibrationDataId);
    }
}
