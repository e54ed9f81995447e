/*
 * Downloads firmware for a connected spectrometer, installs it on the device and reports each
 * stage to listeners through events rather than return values. UpdateFirmware first awaits the
 * download. A download failure is handled and ends the process; otherwise the install is started
 * on the spectrometer's observable, and its progress, errors and completion arrive later as
 * callbacks. The screen is kept on from the start of the download until success or a failure
 * handler turns it off. Both failure handlers disconnect the spectrometer before raising their
 * failed event.
 */
using System;
using System.Threading.Tasks;
using NIRS_brineLix_App.Exceptions.Api;
using NIRS_brineLix_App.Exceptions.Hardware;
using NIRS_brineLix_App.Models.Hardware;
using NIRS_brineLix_App.Models.Spectrometer;
using NIRS_brineLix_App.Repositories.Firmware;
using NIRS_brineLix_App.Services.DeviceDisplay;
using NIRS_brineLix_App.UX.Events.Firmware;
using NIRS_brineLix_App.UX.Extensions.Reactive;
using NIRS_brineLix_App.UX.Helpers.Exception;
using NIRS_brineLix_App.UX.Models.Firmware;

namespace NIRS_brineLix_App.UX.Helpers.Firmware
{
    public class FirmwareUpdateProcessHandler : IFirmwareUpdateProcessHandler
    {
        /// <summary>
        /// FirmwareDownloadStarted fires before the repository call and FirmwareDownloadSucceeded
        /// after it returns. FirmwareDownloadFailed carries whether a retry makes sense, plus an
        /// error identifier or message.
        /// </summary>
        public event EventHandler FirmwareDownloadStarted;
        public event EventHandler FirmwareDownloadSucceeded;
        public event EventHandler<FirmwareDownloadFailedEventArgs> FirmwareDownloadFailed;

        public event EventHandler FirmwareUpdateStarted;
        public event EventHandler<NIRS_brineLix_App.Events.Firmware.FirmwareUpdateProceededEventArgs> FirmwareUpdateProceeded;
        public event EventHandler FirmwareUpdateSucceeded;
        public event EventHandler<FirmwareUpdateFailedEventArgs> FirmwareUpdateFailed;

        private readonly IDeviceDisplay _deviceDisplay;
        private readonly IExceptionHelper _exceptionHelper;
        private readonly IFirmwareRepository _firmwareRepository;

        public FirmwareUpdateProcessHandler(
            IDeviceDisplay deviceDisplay,
            IExceptionHelper exceptionHelper,
            IFirmwareRepository firmwareRepository)
        {
            Preconditions.ThrowIfNull(deviceDisplay, nameof(deviceDisplay));
            Preconditions.ThrowIfNull(exceptionHelper, nameof(exceptionHelper));
            Preconditions.ThrowIfNull(firmwareRepository, nameof(firmwareRepository));

            _deviceDisplay = deviceDisplay;
            _exceptionHelper = exceptionHelper;
            _firmwareRepository = firmwareRepository;
        }

        /// <summary>
        /// The returned task completes once the download failure has been handled, or once the
        /// install has been subscribed to, not when the install finishes. The
        /// FirmwareUpdateSucceeded and FirmwareUpdateFailed events carry the outcome.
        /// </summary>
        public async Task UpdateFirmware(FirmwareUpdateRequest firmwareUpdateRequest)
        {
            Preconditions.ThrowIfNull(firmwareUpdateRequest, nameof(firmwareUpdateRequest));

            NIRS_brineLix_App.Models.Firmware.Firmware firmware;

            try
            {
                firmware = await DownloadFirmware(firmwareUpdateRequest);
            }
            catch (System.Exception ex)
            {
                // Any exception from DownloadFirmware lands here, including those from the screen
                // call or from a handler of the download events.
                await HandleDownloadFailure(ex, firmwareUpdateRequest);
                return;
            }

            UpdateFirmware(firmwareUpdateRequest, firmware);
        }

        private async Task<NIRS_brineLix_App.Models.Firmware.Firmware> DownloadFirmware(FirmwareUpdateRequest fwUpdateRequest)
        {
            await _deviceDisplay.SetKeepScreenOn(true);
            FirmwareDownloadStarted?.Invoke(this, EventArgs.Empty);

            var firmware = await _firmwareRepository.GetFirmware(fwUpdateRequest.FirmwareUpdateInfo.FirmwareInfo);

            FirmwareDownloadSucceeded?.Invoke(this, EventArgs.Empty);
            return firmware;
        }

        private async Task HandleDownloadFailure(System.Exception ex, FirmwareUpdateRequest firmwareUpdateRequest)
        {
            // Because the spectrometer is disconnected first, FirmwareDownloadFailed listeners see
            // it already disconnected. The event is raised only after the log-and-dialog call has
            // completed.
            firmwareUpdateRequest.ConnectedSpectrometer.Disconnect();
            await _deviceDisplay.SetKeepScreenOn(false);

            await _exceptionHelper.LogExceptionAndShowDialog(ex, nameof(HandleDownloadFailure));

            // Retry is offered for every failure except ApiCircuitOpenException: any other
            // exception gives isRetryPossible true, and an open circuit gives false.
            var isRetryPossible = ex is not ApiCircuitOpenException;
            var errorDetail = _exceptionHelper.ExtractErrorIdentifierOrMessage(ex);
            FirmwareDownloadFailed?.Invoke(this, new FirmwareDownloadFailedEventArgs(isRetryPossible, errorDetail));
        }

        private void UpdateFirmware(FirmwareUpdateRequest fwUpdateRequest,
                                                    NIRS_brineLix_App.Models.Firmware.Firmware fw)
        {

            FirmwareUpdateStarted?.Invoke(this, EventArgs.Empty);

            // Each progress value from the spectrometer's update stream is forwarded as a
            // FirmwareUpdateProceeded event.
            fwUpdateRequest.ConnectedSpectrometer.UpdateFirmware(fw)
                .Subscribe(
                    progress => FirmwareUpdateProceeded?.Invoke(this, new NIRS_brineLix_App.Events.Firmware.FirmwareUpdateProceededEventArgs(progress)),
                    async ex =>
                    {
                        // A HardwareException whose instruction asks for an automatic retry
                        // restarts the install with the same downloaded firmware, so
                        // FirmwareUpdateStarted fires again and nothing is downloaded anew. Every
                        // other error goes to HandleUpdateFailure.
                        if (ex is HardwareException hwEx && hwEx.Error.Instruction.ShouldRetryAutomatically())
                        {
                            UpdateFirmware(fwUpdateRequest, fw);
                        }
                        else
                        {
                            await HandleUpdateFailure(ex, fwUpdateRequest);
                        }

                    },
                    async () =>
                    {
                        FirmwareUpdateSucceeded?.Invoke(this, EventArgs.Empty);
                        await _deviceDisplay.SetKeepScreenOn(false);
                    });
        }

        private async Task HandleUpdateFailure(System.Exception ex, FirmwareUpdateRequest firmwareUpdateRequest)
        {
            // Uses the same cleanup order as a download failure, but the failed event carries no
            // retry flag.
            firmwareUpdateRequest.ConnectedSpectrometer.Disconnect();
            await _deviceDisplay.SetKeepScreenOn(false);
            await _exceptionHelper.LogExceptionAndShowDialog(ex, nameof(HandleUpdateFailure));
            var errorDetail = _exceptionHelper.ExtractErrorIdentifierOrMessage(ex);
            FirmwareUpdateFailed?.Invoke(this, new FirmwareUpdateFailedEventArgs(errorDetail));
        }
    }
}
