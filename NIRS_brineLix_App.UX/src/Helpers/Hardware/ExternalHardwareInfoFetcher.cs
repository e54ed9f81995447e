/*
 * Gathers the external hardware info and a CTS hardware token for a connected spectrometer, caches
 * both, and then lets a firmware update check continuation decide what happens next. Online, the
 * data comes from the hardware service, and the continuation built from its firmware update info
 * runs with the caller's onNoUpdate callback. If a step fails and the offline checker handles the
 * failure, cached data stands in and onNoUpdate is called directly, with no firmware check. Any
 * other failure disconnects the spectrometer and shows the error. Update requests from the
 * continuation are passed on through this class's own FirmwareUpdateRequested event.
 */
using System;
using System.Threading.Tasks;
using NIRS_brineLix_App.Exceptions.Api;
using NIRS_brineLix_App.Exceptions.ConsistencyCheck;
using NIRS_brineLix_App.Localization;
using NIRS_brineLix_App.Models.Hardware;
using NIRS_brineLix_App.Models.Message;
using NIRS_brineLix_App.Models.Spectrometer;
using NIRS_brineLix_App.Repositories.Hardware;
using NIRS_brineLix_App.Services.Hardware;
using NIRS_brineLix_App.Services.TimedOperation;
using NIRS_brineLix_App.UX.Events.Firmware;
using NIRS_brineLix_App.UX.Events.TimedOperation;
using NIRS_brineLix_App.UX.Extensions.Reactive;
using NIRS_brineLix_App.UX.Helpers.Backend;
using NIRS_brineLix_App.UX.Helpers.Exception;
using NIRS_brineLix_App.UX.Helpers.Firmware;
using NIRS_brineLix_App.UX.Helpers.Logoff;
using NIRS_brineLix_App.UX.Services.Offline;
using NIRS_brineLix_App.UX.Services.UserInteraction;

namespace NIRS_brineLix_App.UX.Helpers.Hardware
{
    public class ExternalHardwareInfoFetcher : IExternalHardwareInfoFetcher
    {
        /// <summary>
        /// Raised with this fetcher as sender when the running continuation asks for a firmware
        /// update.
        /// </summary>
        public event EventHandler<FirmwareUpdateRequestedEventArgs> FirmwareUpdateRequested;

        private readonly IAppRegistrator _appRegistrator;
        private readonly IBackendHelper _backendHelper;
        private readonly IUserInteractionService _userInteractionService;
        private readonly IExceptionHelper _exceptionHelper;
        private readonly IFirmwareUpdateCheckContinuationFactory _firmwareUpdateCheckContinuationFactory;
        private readonly IHardwareRepository _hardwareRepository;
        private readonly IHardwareService _hardwareService;
        private readonly IOfflineProcessingChecker _offlineProcessingChecker;

        public ExternalHardwareInfoFetcher(
            IAppRegistrator appRegistrator,
            IBackendHelper backendHelper,
            IUserInteractionService userInteractionService,
            IExceptionHelper exceptionHelper,
            IFirmwareUpdateCheckContinuationFactory firmwareUpdateCheckContinuationFactory,
            IHardwareRepository hardwareRepository,
            IHardwareService hardwareService,
            IOfflineProcessingChecker offlineProcessingChecker)
        {
            Preconditions.ThrowIfNull(userInteractionService, nameof(userInteractionService));
            Preconditions.ThrowIfNull(exceptionHelper, nameof(exceptionHelper));
            Preconditions.ThrowIfNull(firmwareUpdateCheckContinuationFactory, nameof(firmwareUpdateCheckContinuationFactory));
            Preconditions.ThrowIfNull(hardwareService, nameof(hardwareService));
            Preconditions.ThrowIfNull(offlineProcessingChecker, nameof(offlineProcessingChecker));

            _appRegistrator = appRegistrator;
            _backendHelper = backendHelper;
            _userInteractionService = userInteractionService;
            _exceptionHelper = exceptionHelper;
            _firmwareUpdateCheckContinuationFactory = firmwareUpdateCheckContinuationFactory;
            _hardwareRepository = hardwareRepository;
            _hardwareService = hardwareService;
            _offlineProcessingChecker = offlineProcessingChecker;
        }

        /// <summary>
        /// onNoUpdate is handed to the continuation online and called here offline, so either path
        /// can run the caller's next step.
        /// </summary>
        public async Task FetchExternalHardwareInfo(
            ConnectedSpectrometer connectedSpectrometer,
            Func<ConnectedSpectrometer, Task> onNoUpdate)
        {
            Preconditions.ThrowIfNull(connectedSpectrometer, nameof(connectedSpectrometer));

            try
            {
                var externalHardwareInfo = await _hardwareService.GetExternalHardwareInfo(connectedSpectrometer);
                // Each successful online fetch refreshes the cached info that the offline path
                // later reads back by hardware identifier.
                _hardwareRepository.StoreExternalHardwareInfo(externalHardwareInfo);

                var ctsHardwareToken = await _hardwareService.GetCtsHardwareToken(
                                    connectedSpectrometer,
                                    _appRegistrator.AppIdentity);
                // The token is cached together with the backend region that is current now, as one
                // pair.
                var backendRegionAndCtsHardwareTokenPair = new BackendRegionCtsHardwareTokenPair(
                    _backendHelper.CurrentBackendRegion,
                    ctsHardwareToken);
                await _hardwareRepository.StoreBackendRegionCtsHardwareTokenPair(backendRegionAndCtsHardwareTokenPair);

                var firmwareUpdateCheckContinuation = _firmwareUpdateCheckContinuationFactory
                    .GetContinuationFor(connectedSpectrometer, externalHardwareInfo.FirmwareUpdateInfo);
                // The handler is attached only around Execute, so requests from this continuation
                // reach FirmwareUpdateRequested while it runs.
                firmwareUpdateCheckContinuation.FirmwareUpdateRequested += OnFirmwareUpdateRequested;
                await firmwareUpdateCheckContinuation.Execute(_userInteractionService, onNoUpdate);
                firmwareUpdateCheckContinuation.FirmwareUpdateRequested -= OnFirmwareUpdateRequested;
            }
            catch (System.Exception ex)
            {
                // The catch covers every step above, including the continuation and any onNoUpdate
                // it calls. A false result from HandleOffline means the failure is not treated as
                // offline.
                if (!_offlineProcessingChecker.HandleOffline(ex))
                {
                    connectedSpectrometer.Disconnect();
                    await _exceptionHelper.LogExceptionAndShowDialog(ex, nameof(FetchExternalHardwareInfo));
                    return;
                }

                // Both cached entries are looked up by the spectrometer's hardware identifier, and
                // both are required; if either is missing, the spectrometer is disconnected with a
                // missing-information message.
                var externalHardwareInfo = _hardwareRepository.ReadExternalHardwareInfo(connectedSpectrometer.HardwareInfo.HardwareIdentifier);
                var ctsToken = await _hardwareRepository.ReadBackendRegionCtsHardwareTokenPair(connectedSpectrometer.HardwareInfo.HardwareIdentifier);

                if (externalHardwareInfo == null || ctsToken == null)
                {
                    connectedSpectrometer.Disconnect();
                    await _userInteractionService
                        .ShowMessage(
                            new Message(AppResources.MissingInformation, AppResources.Hardware_MissingInformation),
                            UserOption.Disconnect);
                    return;
                }

                // No firmware check runs offline, so a spectrometer whose status already says
                // FirmwareUpdateRequired is disconnected instead of being used.
                if (connectedSpectrometer.Status.Value == NIRS_brineLix_App.Models.Spectrometer.Status.SpectrometerStatus.FirmwareUpdateRequired)
                {
                    connectedSpectrometer.Disconnect();
                    await _userInteractionService
                        .ShowMessage(
                            new Message(AppResources.Firmware_UpdateRequired_Offline_Title, AppResources.Firmware_UpdateRequired_Offline_Message),
                            UserOption.Disconnect);
                    return;
                }

                // Reached only when both cached entries exist and the status does not require an
                // update.
                await onNoUpdate(connectedSpectrometer);
            }
        }

        private void OnFirmwareUpdateRequested(object sender, FirmwareUpdateRequestedEventArgs e)
        {
            FirmwareUpdateRequested?.Invoke(this, e);
        }
    }
}
