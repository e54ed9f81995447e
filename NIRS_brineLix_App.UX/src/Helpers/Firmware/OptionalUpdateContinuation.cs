/*
 * Handles the firmware-check outcome where an update is offered but optional. The dialog shows the
 * current and new versions and, when a deadline is set, a hint about when the update becomes
 * mandatory. Skip continues with the current firmware through onNoUpdate. Update raises
 * FirmwareUpdateRequested, and no path disconnects the spectrometer here.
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
    public class OptionalUpdateContinuation : IFirmwareUpdateCheckContinuation
    {
        private readonly ConnectedSpectrometer _connectedSpectrometer;
        private readonly FirmwareUpdateInfo _firmwareUpdateInfo;

        public OptionalUpdateContinuation(ConnectedSpectrometer connectedSpectrometer, FirmwareUpdateInfo firmwareUpdateInfo)
        {
            Preconditions.ThrowIfNull(connectedSpectrometer, nameof(connectedSpectrometer));
            Preconditions.ThrowIfNull(firmwareUpdateInfo, nameof(firmwareUpdateInfo));

            _connectedSpectrometer = connectedSpectrometer;
            _firmwareUpdateInfo = firmwareUpdateInfo;
        }

        /// <summary>
        /// Raised only when the user picks Update; with no subscriber, that choice has no further
        /// effect.
        /// </summary>
        public event EventHandler<FirmwareUpdateRequestedEventArgs>? FirmwareUpdateRequested;

        public async Task Execute(IUserInteractionService userInteractionService, Func<ConnectedSpectrometer, Task>? onNoUpdate)
        {
            Preconditions.ThrowIfNull(userInteractionService, nameof(userInteractionService));

            // The options are in reverse order compared with the mandatory case: Skip is the
            // accept option and Update the cancel option. A true result therefore means the user
            // skipped the update.
            if (await userInteractionService.ShowDecision(BuildMessage(), UserOption.Skip, UserOption.Update))
            {
                // The parentheses make await apply to the coalesced task, so a null callback
                // becomes an already completed task instead of awaiting null.
                await (onNoUpdate?.Invoke(_connectedSpectrometer) ?? Task.CompletedTask);
            }
            else
            {
                var firmwareUpdateRequest  = new FirmwareUpdateRequest(_connectedSpectrometer, _firmwareUpdateInfo);
                FirmwareUpdateRequested?.Invoke(this, new FirmwareUpdateRequestedEventArgs(firmwareUpdateRequest));
            }
        }

        private Message BuildMessage()
        {
            var stringBuilder =
                new StringBuilder()
                    .AppendLine(AppResources.OptionalFirmwareUpdateMessage)
                    .Append("\t").Append(AppResources.CurrentVersion).AppendLine(_connectedSpectrometer.HardwareInfo.FirmwareVersion)
                    .Append("\t").Append(AppResources.NewVersion).AppendLine(_firmwareUpdateInfo.FirmwareInfo.FirmwareVersion);
            // The hint is added only when UpdateMandatoryBy has a value. The double .Date removes
            // the time of day, and the result is inserted into the resource format string. It
            // lands on its own line because the version line before it ends with a newline.
            if (_firmwareUpdateInfo.UpdateMandatoryBy.HasValue)
            {
                stringBuilder.AppendFormat(AppResources.FirmwareUpdateMandotoryFromHint, _firmwareUpdateInfo.UpdateMandatoryBy.Value.Date.Date);
            }
            return new Message(AppResources.OptionalFirmwareUpdateTitle, stringBuilder.ToString());
        }
    }
}
