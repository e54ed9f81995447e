/*
 * Fetches a firmware for the given firmware info asynchronously; the model name is qualified
 * because of the namespace.
 */
using NIRS_brineLix_App.Models.Firmware;

using System.Threading.Tasks;

namespace NIRS_brineLix_App.Repositories.Firmware
{
    public interface IFirmwareRepository
    {
        Task<NIRS_brineLix_App.Models.Firmware.Firmware> GetFirmware(FirmwareInfo firmwareInfo);
    }
}
