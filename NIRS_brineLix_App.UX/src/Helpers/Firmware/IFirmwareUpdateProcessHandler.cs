/*
 * Downloads and installs firmware for a FirmwareUpdateRequest and reports each phase through
 * events. Download has started, succeeded and failed events, and update has started, proceeded,
 * succeeded and failed events. Only failure and progress carry argument data. Because
 * UpdateFirmware returns a plain Task, callers learn outcomes from these events.
 */
using System;
using System.Threading.Tasks;
using NIRS_brineLix_App.Events.Firmware;
using NIRS_brineLix_App.UX.Events.Firmware;
using NIRS_brineLix_App.UX.Models.Firmware;

namespace NIRS_brineLix_App.UX.Helpers.Firmware
{
    public interface IFirmwareUpdateProcessHandler
    {
        event EventHandler FirmwareDownloadStarted;

        event EventHandler FirmwareDownloadSucceeded;

        event EventHandler<FirmwareDownloadFailedEventArgs> FirmwareDownloadFailed;

        event EventHandler FirmwareUpdateStarted;

        event EventHandler<FirmwareUpdateProceededEventArgs> FirmwareUpdateProceeded;

        event EventHandler FirmwareUpdateSucceeded;

        event EventHandler<FirmwareUpdateFailedEventArgs> FirmwareUpdateFailed;

        Task UpdateFirmware(FirmwareUpdateRequest firmwareUpdateRequest);
    }
}
