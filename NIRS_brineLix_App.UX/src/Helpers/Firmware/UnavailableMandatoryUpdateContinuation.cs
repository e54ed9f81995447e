/*
 * Handles the firmware-check outcome where an update is mandatory but cannot be installed. Execute
 * disconnects the spectrometer and then shows a message whose only option is Disconnect.
 * onNoUpdate is ignored.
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
    internal class UnavailableMandatoryUpdateContinuation : IFirmwareUpdateCheckContinuation
    {
        private readonly ConnectedSpectrometer _connectedSpectrometer;

        public UnavailableMandatoryUpdateContinuation(ConnectedSpectrometer connectedSpectrometer)
        {
            Preconditions.ThrowIfNull(connectedSpectrometer, nameof(connectedSpectrometer));

            _connectedSpectrometer = connectedSpectrometer;
        }

        /// <summary>
        /// Both accessors are empty, so handlers are discarded and the event cannot fire.
        /// </summary>
        public event EventHandler<FirmwareUpdateRequestedEventArgs> FirmwareUpdateRequested
        {
            add { }
            remove { }
        }

        public Task Execute(IUserInteractionService userInteractionService, Func<ConnectedSpectrometer, Task>? onNoUpdate)
        {
            Preconditions.ThrowIfNull(userInteractionService, nameof(userInteractionService));

            // The disconnect comes first, so the spectrometer is already disconnected by the time
            // the message appears, whatever the user does with it.
            _connectedSpectrometer.Disconnect();

            var message = new Message(AppResources.UnavailableMandatoryFirmwareUpdateTitle, AppResources.UnavailableMandatoryFirmwareUpdateMessage);
            return userInteractionService.ShowMessage(message, UserOption.Disconnect);
        }
    }
}
