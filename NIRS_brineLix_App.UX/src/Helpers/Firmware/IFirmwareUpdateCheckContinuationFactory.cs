/*
 * Selects the continuation to run for a connected spectrometer, based on its firmware update info.
 */
using NIRS_brineLix_App.Models.Firmware;
using NIRS_brineLix_App.Models.Spectrometer;

namespace NIRS_brineLix_App.UX.Helpers.Firmware
{
    public interface IFirmwareUpdateCheckContinuationFactory
    {
        IFirmwareUpdateCheckContinuation GetContinuationFor(ConnectedSpectrometer connectedSpectrometer, FirmwareUpdateInfo firmwareUpdateInfo);
    }
}
