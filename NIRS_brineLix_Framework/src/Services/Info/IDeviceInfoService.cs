/*
 * Async lookups keyed by device id that return the device's schema string, its setup and its
 * decryption information.
 */
using System.Threading.Tasks;
using NIRS_brineLix_Framework.Models.Devices;

namespace NIRS_brineLix_Framework.Services.Info
{
    public interface IDeviceInfoService
    {
        Task<string> GetSchemaOfDevice(string deviceId);
        Task<DeviceSetup> GetDeviceSetup(string deviceId);
        Task<DeviceDecryptionInformation> GetDecryptionInformationOfDevice(string deviceId);
    }
}
