/*
 * Handles the firmware-check outcome where the hardware requires an update. Execute shows the
 * current and new firmware versions and asks the user to choose Update or Disconnect. Update
 * raises FirmwareUpdateRequested with a request carrying the spectrometer and the update info;
 * Disconnect disconnects the spectrometer. onNoUpdate is never invoked.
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
    public class HardwareRequiredUpdateContinuation : IFirmwareUpdateCheckContinuation
    {
        private readonly ConnectedSpectrometer _connectedSpectrometer;
        private readonly FirmwareUpdateInfo _firmwareUpdateInfo;

        public HardwareRequiredUpdateContinuation(ConnectedSpectrometer connectedSpectrometer, FirmwareUpdateInfo firmwareUpdateInfo)
        {
            Preconditions.ThrowIfNull(connectedSpectrometer, nameof(connectedSpectrometer));
            Preconditions.ThrowIfNull(firmwareUpdateInfo, nameof(firmwareUpdateInfo));

            _connectedSpectrometer = connectedSpectrometer;
            _firmwareUpdateInfo = firmwareUpdateInfo;
        }

        /// <summary>
        /// Subscribers perform the actual update. If nobody is subscribed, choosing Update does
        /// nothing further and the spectrometer stays connected.
        /// </summary>
        public event EventHandler<FirmwareUpdateRequestedEventArgs>? FirmwareUpdateRequested;

        public async Task Execute(IUserInteractionService userInteractionService, Func<ConnectedSpectrometer, Task>? onNoUpdate)
        {
            Preconditions.ThrowIfNull(userInteractionService, nameof(userInteractionService));

            // Update is the accept option, so a true result means the user wants the update.
            if (await userInteractionService.ShowDecision(BuildMessage(), UserOption.Update, UserOption.Disconnect))
            {
                var firmwareUpdateRequest = new FirmwareUpdateRequest(_connectedSpectrometer, _firmwareUpdateInfo);
                // The null-conditional call makes the Update path a no-op when there are no
                // handlers.
                FirmwareUpdateRequested?.Invoke(this, new FirmwareUpdateRequestedEventArgs(firmwareUpdateRequest));
            }
            else
            {
                _connectedSpectrometer.Disconnect();
            }
        }

        /// <summary>
        /// The body is an intro line, two tab-indented version lines and the disconnection warning,
        /// which has no trailing newline. For example, "\tCurrent: 1.2" and "\tNew: 1.3", where the
        /// labels are resource text appended with no added separator. Any space after a label must
        /// therefore come from the resource string.
        /// </summary>
        private Message BuildMessage()
        {
            var stringBuilder =
                new StringBuilder()
                    .AppendLine(AppResources.HardwareRequiredFirmwareUpdateMessage)
                    .Append("\t").Append(AppResources.CurrentVersion).AppendLine(_connectedSpectrometer.HardwareInfo.FirmwareVersion)
                    .Append("\t").Append(AppResources.NewVersion).AppendLine(_firmwareUpdateInfo.FirmwareInfo.FirmwareVersion)
                    .Append(AppResources.FirmwareUpdateSpectrometerDisconnectionWarning);
            return new Message(AppResources.HardwareRequiredFirmwareUpdateTitle, stringBuilder.ToString());
        }
    }
}
