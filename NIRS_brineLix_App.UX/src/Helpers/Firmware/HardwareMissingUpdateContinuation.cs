/*
 * Handles the firmware-check outcome where the hardware is missing a firmware update. Execute
 * disconnects the spectrometer first and then shows a message whose only option is Disconnect. The
 * onNoUpdate callback is ignored, so the session never continues with the current firmware.
 */
using System;
using System.Threading.Tasks;
using NIRS_brineLix_App.Localization;
using NIRS_brineLix_App.Models.Firmware;
using NIRS_brineLix_App.Models.Message;
using NIRS_brineLix_App.Models.Spectrometer;
using NIRS_brineLix_App.UX.Events.Firmware;
using NIRS_brineLix_App.UX.Services.UserInteraction;

namespace NIRS_brineLix_App.UX.Helpers.Firmware
{
    internal class HardwareMissingUpdateContinuation : IFirmwareUpdateCheckContinuation
    {
        private readonly ConnectedSpectrometer _connectedSpectrometer;

        public HardwareMissingUpdateContinuation(ConnectedSpectrometer connectedSpectrometer)
        {
            Preconditions.ThrowIfNull(connectedSpectrometer, nameof(connectedSpectrometer));

            _connectedSpectrometer = connectedSpectrometer;
        }

        /// <summary>
        /// The add and remove accessors are empty, so subscribing is accepted but the handler is
        /// discarded and the event can never fire.
        /// </summary>
        public event EventHandler<FirmwareUpdateRequestedEventArgs> FirmwareUpdateRequested
        {
            add { }
            remove { }
        }

        public Task Execute(IUserInteractionService userInteractionService, Func<ConnectedSpectrometer, Task> onNoUpdate)
        {
            Preconditions.ThrowIfNull(userInteractionService, nameof(userInteractionService));

            // Disconnecting happens before the message is shown, so the spectrometer is already
            // disconnected while the user reads it. The returned task is the one from ShowMessage.
            _connectedSpectrometer.Disconnect();

            var message = new Message(AppResources.HardwareMissingFirmwareUpdateTitle, AppResources.HardwareMissingFirmwareUpdateMessage);
            return userInteractionService.ShowMessage(message, UserOption.Disconnect);
        }
    }
}
