/*
 * Declares storage for hardware data: external hardware info is stored and read synchronously,
 * backend region token pairs asynchronously, and both are read back by hardware identifier.
 */
using NIRS_brineLix_App.Models.Hardware;

using System.Threading.Tasks;

namespace NIRS_brineLix_App.Repositories.Hardware
{
    public interface IHardwareRepository
    {
        ExternalHardwareInfo ReadExternalHardwareInfo(string hardwareIdentifier);

        void StoreExternalHardwareInfo(ExternalHardwareInfo externalHardwareInfo);

        /// <summary>
        /// Tokens are kept per backend region for each hardware identifier.
        /// </summary>
        Task<BackendRegionCtsHardwareTokenPair> ReadBackendRegionCtsHardwareTokenPair(string hardwareIdentifier);

        /// <summary>
        /// Returns a Task that callers can await before relying on the stored pair.
        /// </summary>
        Task StoreBackendRegionCtsHardwareTokenPair(BackendRegionCtsHardwareTokenPair backendRegionCtsHardwareTokenPair);
    }
}
