/*
 * Fetches external hardware information for a connected spectrometer. It offers the same hooks as
 * the firmware continuation: a FirmwareUpdateRequested event and an onNoUpdate callback taking the
 * spectrometer.
 */
using System;
using System.Threading.Tasks;
using NIRS_brineLix_App.Models.Spectrometer;
using NIRS_brineLix_App.UX.Events.Firmware;

namespace NIRS_brineLix_App.UX.Helpers.Hardware
{
    public interface IExternalHardwareInfoFetcher
    {
        event EventHandler<FirmwareUpdateRequestedEventArgs> FirmwareUpdateRequested;

        Task FetchExternalHardwareInfo(ConnectedSpectrometer connectedSpectrometer, Func<ConnectedSpectrometer, Task> onNoUpdate);
    }
}
