/*
 * Runs the step after a firmware update check. Execute receives a user interaction service and an
 * onNoUpdate callback that takes the connected spectrometer, and update requests come out through
 * FirmwareUpdateRequested.
 */
using System;
using System.Threading.Tasks;
using NIRS_brineLix_App.Models.Spectrometer;
using NIRS_brineLix_App.UX.Events.Firmware;
using NIRS_brineLix_App.UX.Services.UserInteraction;

namespace NIRS_brineLix_App.UX.Helpers.Firmware
{
    public interface IFirmwareUpdateCheckContinuation
    {
        event EventHandler<FirmwareUpdateRequestedEventArgs> FirmwareUpdateRequested;

        Task Execute(IUserInteractionService userInteractionService, Func<ConnectedSpectrometer, Task> onNoUpdate);
    }
}
