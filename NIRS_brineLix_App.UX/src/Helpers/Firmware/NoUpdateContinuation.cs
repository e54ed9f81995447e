/*
 * Handles the firmware-check outcome where no update applies. Execute hands the connected
 * spectrometer to the onNoUpdate callback and returns its task. No dialog is shown and no event is
 * raised.
 */
using System;
using System.Threading.Tasks;
using NIRS_brineLix_App.Models.Message;
using NIRS_brineLix_App.Models.Spectrometer;
using NIRS_brineLix_App.UX.Events.Firmware;
using NIRS_brineLix_App.UX.Services.UserInteraction;

namespace NIRS_brineLix_App.UX.Helpers.Firmware
{
    public class NoUpdateContinuation : IFirmwareUpdateCheckContinuation
    {
        private readonly ConnectedSpectrometer _connectedSpectrometer;

        public NoUpdateContinuation(ConnectedSpectrometer connectedSpectrometer)
        {
            Preconditions.ThrowIfNull(connectedSpectrometer, nameof(connectedSpectrometer));

            _connectedSpectrometer = connectedSpectrometer;
        }

        /// <summary>
        /// The empty accessors drop every handler, so this event never fires.
        /// </summary>
        public event EventHandler<FirmwareUpdateRequestedEventArgs> FirmwareUpdateRequested
        {
            add { }
            remove { }
        }

        public Task Execute(IUserInteractionService userInteractionService, Func<ConnectedSpectrometer, Task>? onNoUpdate)
        {
            Preconditions.ThrowIfNull(userInteractionService, nameof(userInteractionService));

            // If onNoUpdate is null, or it returns a null task, the ?? operator substitutes a
            // completed task, so callers never await null.
            return onNoUpdate?.Invoke(_connectedSpectrometer) ?? Task.CompletedTask;
        }
    }
}
