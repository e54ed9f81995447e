/*
 * Handles the firmware-check outcome where an update is mandatory. The user sees the current and
 * new versions and must choose Update or Disconnect. Update raises FirmwareUpdateRequested
 * carrying the spectrometer and the update info, while Disconnect disconnects the spectrometer.
 * onNoUpdate is never called, so the current firmware cannot be kept in use.
 */
using System;
using System.Threading.Tasks;
using System.Text;
using NIRS_brineLix_App.Localization;
using NIRS_brineLix_App.Models.Firmware;
using NIRS_brineLix_App.Models.Message;
using NIRS_brineLix_App.Models.Spectrometer;
using NIRS_brineLix_App.UX.Events.Firmware;
using NIRS_brineLix_App.UX.Models.Firmware;
using NIRS_brineLix_App.UX.Services.UserInteraction;

namespace NIRS_brineLix_App.UX.Helpers.Firmware
{
    public class MandatoryUpdateContinuation : IFirmwareUpdateCheckContinuation
    {
        private readonly ConnectedSpectrometer _connectedSpectrometer;
        private readonly FirmwareUpdateInfo _firmwareUpdateInfo;

        public MandatoryUpdateContinuation(ConnectedSpectrometer connectedSpectrometer, FirmwareUpdateInfo firmwareUpdateInfo)
        {
            Preconditions.ThrowIfNull(connectedSpectrometer, nameof(connectedSpectrometer));
            Preconditions.ThrowIfNull(firmwareUpdateInfo, nameof(firmwareUpdateInfo));

            _connectedSpectrometer = connectedSpectrometer;
            _firmwareUpdateInfo = firmwareUpdateInfo;
        }

        /// <summary>
        /// Handlers carry out the update. Without a subscriber, choosing Update ends here and the
        /// spectrometer stays connected.
        /// </summary>
        public event EventHandler<FirmwareUpdateRequestedEventArgs>? FirmwareUpdateRequested;

        public async Task Execute(IUserInteractionService userInteractionService, Func<ConnectedSpectrometer, Task>? onNoUpdate)
        {
            Preconditions.ThrowIfNull(userInteractionService, nameof(userInteractionService));

            // Update is passed as the accept option, so true means the user agreed to update.
            if (await userInteractionService.ShowDecision(BuildMessage(), UserOption.Update, UserOption.Disconnect))
            {
                var firmwareUpdateRequest = new FirmwareUpdateRequest(_connectedSpectrometer, _firmwareUpdateInfo);
                // Nothing happens on this path when no handler is attached.
                FirmwareUpdateRequested?.Invoke(this, new FirmwareUpdateRequestedEventArgs(firmwareUpdateRequest));
            }
            else
            {
                _connectedSpectrometer.Disconnect();
            }
        }

        /// <summary>
        /// The intro line is followed by the tab-indented current and new version lines, for
        /// example "\t…1.2" and "\t…1.3". The warning about disconnection during the update comes
        /// last, with no trailing newline. The version labels are appended with no separator, so
        /// any spacing must be in the resource text.
        /// </summary>
        private Message BuildMessage()
        {
            var stringBuilder =
                new StringBuilder()
                    .AppendLine(AppResources.MandatoryFirmwareUpdateMessage)
                    .Append("\t").Append(AppResources.CurrentVersion).AppendLine(_connectedSpectrometer.HardwareInfo.FirmwareVersion)
                    .Append("\t").Append(AppResources.NewVersion).AppendLine(_firmwareUpdateInfo.FirmwareInfo.FirmwareVersion)
                    .Append(AppResources.FirmwareUpdateSpectrometerDisconnectionWarning);
            return new Message(AppResources.MandatoryFirmwareUpdateTitle, stringBuilder.ToString());
        }
    }
}
