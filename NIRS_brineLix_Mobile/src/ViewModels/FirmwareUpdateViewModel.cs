/*
 * Shows the progress and outcome of a firmware update for a connected spectrometer. The update
 * request arrives as navigation data in InitializeAsync, which starts the process handler. The
 * handler's download and update events, subscribed in the constructor, set the state flags the
 * page binds to. On success the page waits briefly and navigates back. On failure it unsubscribes
 * and keeps the failure key and message. It then either enables the continue and support commands,
 * when support is optional, or waits and opens the contact page itself.
 */
using System;
using System.Threading.Tasks;
using NIRS_brineLix_App.Events.Firmware;
using NIRS_brineLix_App.Localization;
using NIRS_brineLix_App.Models.Spectrometer;
using NIRS_brineLix_App.Services.Thread;
using NIRS_brineLix_App.UX.Constants;
using NIRS_brineLix_App.UX.Events.Firmware;
using NIRS_brineLix_App.UX.Helpers.Firmware;
using NIRS_brineLix_App.UX.Models.Contact;
using NIRS_brineLix_App.UX.Models.Firmware;
using NIRS_brineLix_Mobile.Commands;
using NIRS_brineLix_Mobile.Services.Navigation;
using NIRS_brineLix_Mobile.ViewModels.Base;

namespace NIRS_brineLix_Mobile.ViewModels
{
    public class FirmwareUpdateViewModel : ViewModelBase
    {
        private readonly IFirmwareUpdateProcessHandler _firmwareUpdateProcessHandler;
        private FirmwareUpdateRequest _firmwareUpdateRequest;
        private string _failureKey;
        private string _failureMessage;

        private bool _isRunning;
        private bool _isDownloading;
        private bool _isUpdating;
        private double _updateProgress;
        private bool _hasSucceeded;
        private bool _hasFailed;
        /// <summary>
        /// Set only on failure; together with _hasFailed it decides whether the page waits for the
        /// user or leaves for support on its own.
        /// </summary>
        private bool _isSupportOptional;

        public FirmwareUpdateViewModel(IFirmwareUpdateProcessHandler firmwareUpdateProcessHandler, INavigationService navigationService, IThreadService threadService)
            : base(navigationService, threadService)
        {
            _firmwareUpdateProcessHandler = firmwareUpdateProcessHandler;

            IsAppBarEnabled = false;

            Title = AppResources.FirmwareUpdate;

            // Starts in the running state by setting the field directly, before any handler event,
            // since the update begins as soon as InitializeAsync runs.
            _isRunning = true;

            ContinueCommand = new AppCommand(async () => await ExecuteContinueCommand(), CanExecuteContinueCommand);
            GetSupportCommand = new AppCommand(async () => await ExecuteGetSupportCommand(), CanExecuteGetSupportCommand);

            // Subscribing here, before InitializeAsync calls UpdateFirmware, means events raised
            // early in the process still reach this view model.
            RegisterEventHandlers();
        }

        #region Event Handlers

        private void RegisterEventHandlers()
        {
            _firmwareUpdateProcessHandler.FirmwareDownloadStarted += FirmwareUpdateProcessHandler_FirmwareDownloadStarted;
            _firmwareUpdateProcessHandler.FirmwareDownloadSucceeded += FirmwareUpdateProcessHandler_FirmwareDownloadFinished;
            _firmwareUpdateProcessHandler.FirmwareDownloadFailed += FirmwareUpdateProcessHandler_FirmwareDownloadFailed;
            _firmwareUpdateProcessHandler.FirmwareUpdateStarted += FirmwareUpdateProcessHandler_FirmwareUpdateStarted;
            _firmwareUpdateProcessHandler.FirmwareUpdateProceeded += FirmwareUpdateProcessHandler_FirmwareUpdateProceeded;
            _firmwareUpdateProcessHandler.FirmwareUpdateSucceeded += FirmwareUpdateProcessHandler_FirmwareUpdateSucceeded;
            _firmwareUpdateProcessHandler.FirmwareUpdateFailed += FirmwareUpdateProcessHandler_FirmwareUpdateFailed;
        }

        /// <summary>
        /// Called only from the failure path, so once a failure is handled no later handler event
        /// can change the flags again.
        /// </summary>
        private void DeregisterEventHandlers()
        {
            _firmwareUpdateProcessHandler.FirmwareDownloadStarted -= FirmwareUpdateProcessHandler_FirmwareDownloadStarted;
            _firmwareUpdateProcessHandler.FirmwareDownloadSucceeded -= FirmwareUpdateProcessHandler_FirmwareDownloadFinished;
            _firmwareUpdateProcessHandler.FirmwareDownloadFailed -= FirmwareUpdateProcessHandler_FirmwareDownloadFailed;
            _firmwareUpdateProcessHandler.FirmwareUpdateStarted -= FirmwareUpdateProcessHandler_FirmwareUpdateStarted;
            _firmwareUpdateProcessHandler.FirmwareUpdateProceeded -= FirmwareUpdateProcessHandler_FirmwareUpdateProceeded;
            _firmwareUpdateProcessHandler.FirmwareUpdateSucceeded -= FirmwareUpdateProcessHandler_FirmwareUpdateSucceeded;
            _firmwareUpdateProcessHandler.FirmwareUpdateFailed -= FirmwareUpdateProcessHandler_FirmwareUpdateFailed;
        }

        private void FirmwareUpdateProcessHandler_FirmwareDownloadStarted(object sender, EventArgs e)
        {
            IsDownloading = true;
        }

        private void FirmwareUpdateProcessHandler_FirmwareDownloadFinished(object sender, EventArgs e)
        {
            IsDownloading = false;
        }

        /// <summary>
        /// Event handlers must return void, so each async handler only awaits a Task-returning
        /// method that holds the logic.
        /// </summary>
        private async void FirmwareUpdateProcessHandler_FirmwareDownloadFailed(object sender, FirmwareDownloadFailedEventArgs e)
        {
            await HandleFirmwareDownloadFailure(e);
        }

        private async Task HandleFirmwareDownloadFailure(FirmwareDownloadFailedEventArgs e)
        {
            IsDownloading = false;

            // Support is optional when the request is not mandatory or required, or when the
            // failure is not a support case. For example, a mandatory request whose download fails
            // as a support case gives false and leads to support automatically. The same request
            // failing without a support case lets the user continue.
            await HandleFirmwareUpdateProcessFailure(e.Key, e.Message, !_firmwareUpdateRequest.IsMandatoryOrRequired || !e.IsSupportCase);
        }

        private void FirmwareUpdateProcessHandler_FirmwareUpdateStarted(object sender, EventArgs e)
        {
            IsUpdating = true;
        }

        private void FirmwareUpdateProcessHandler_FirmwareUpdateProceeded(object sender, FirmwareUpdateProceededEventArgs e)
        {
            // Progress is passed through unchanged; per the property's contract it runs from 0.0
            // to 1.0.
            UpdateProgress = e.Progress.Progress;
        }

        private async void FirmwareUpdateProcessHandler_FirmwareUpdateSucceeded(object sender, EventArgs e)
        {
            await HandleFirmwareUpdateSuccess();
        }

        /// <summary>
        /// The flags change before the delay so the page shows the success state while it waits.
        /// </summary>
        private async Task HandleFirmwareUpdateSuccess()
        {
            IsUpdating = false;
            IsRunning = false;
            HasSucceeded = true;

            // Navigate back automatically if the firmware update was successful.
            await DelayedNavigateBackAsync();
        }

        private async void FirmwareUpdateProcessHandler_FirmwareUpdateFailed(object sender, FirmwareUpdateFailedEventArgs e)
        {
            await HandleFirmwareUpdateFailure(e);
        }

        private async Task HandleFirmwareUpdateFailure(FirmwareUpdateFailedEventArgs e)
        {
            IsUpdating = false;

            // Unlike a download failure, an update failure makes support optional only for
            // requests that are neither mandatory nor required.
            await HandleFirmwareUpdateProcessFailure(e.Key, e.Message, !_firmwareUpdateRequest.IsMandatoryOrRequired);
        }

        private async Task HandleFirmwareUpdateProcessFailure(string key, string message, bool isSupportOptional)
        {
            // Unsubscribing first stops further handler events from overwriting the failure state
            // set below.
            DeregisterEventHandlers();
            _failureKey = key;
            _failureMessage = message;
            IsRunning = false;
            // IsSupportOptional is set before HasFailed, and both refresh the commands. By the
            // time HasFailed turns true, the commands' condition already sees the final support
            // choice.
            IsSupportOptional = isSupportOptional;
            HasFailed = true;

            // Navigate to contact support automatically if support is required.
            if (!IsSupportOptional)
            {
                await DelayedNavigateToContactSupportAsync();
            }
        }

        #endregion

        public override async Task InitializeAsync(object navigationData)
        {
            // The cast requires a FirmwareUpdateRequest, and anything else throws. The failure
            // handlers and both support navigations read this field, so it must be set before the
            // handler reports a failure.
            _firmwareUpdateRequest = (FirmwareUpdateRequest)navigationData;

            await _firmwareUpdateProcessHandler.UpdateFirmware(_firmwareUpdateRequest);
        }

        #region Properties

        /// <summary>
        /// Flag indicating that the firmware update is currently running.
        /// </summary>
        public bool IsRunning
        {
            get => _isRunning;
            set => SetProperty(ref _isRunning, value);
        }

        /// <summary>
        /// Flag indicating that the firmware is currently being downloaded.
        /// </summary>
        public bool IsDownloading
        {
            get => _isDownloading;
            set => SetProperty(ref _isDownloading, value);
        }

        /// <summary>
        /// Flag indicating that the device firmware is currently being updated.
        /// </summary>
        public bool IsUpdating
        {
            get => _isUpdating;
            set => SetProperty(ref _isUpdating, value);
        }

        /// <summary>
        /// Value between 0.0 and 1.0 that indicates the progress of the update process.
        /// <para/>
        /// 0.0 = 0% <para/>
        /// 1.0 = 100%
        /// </summary>
        public double UpdateProgress
        {
            get => _updateProgress;
            set => SetProperty(ref _updateProgress, value);
        }

        /// <summary>
        /// Flag indicating that the firmware update was successful.
        /// </summary>
        public bool HasSucceeded
        {
            get => _hasSucceeded;
            set => SetProperty(ref _hasSucceeded, value);
        }

        /// <summary>
        /// Flag indicating that the firmware update was not successful.
        /// </summary>
        public bool HasFailed
        {
            get => _hasFailed;
            // This and IsSupportOptional refresh commands on change because both commands'
            // can-execute checks depend only on these two flags.
            set => SetPropertyAndRefreshCommands(ref _hasFailed, value);
        }

        /// <summary>
        /// Flag indicating whether the request to customer support is optional.
        /// </summary>
        public bool IsSupportOptional
        {
            get => _isSupportOptional;
            set => SetPropertyAndRefreshCommands(ref _isSupportOptional, value);
        }

        #endregion

        #region Commands

        public IAppCommand ContinueCommand { get; }
        private async Task ExecuteContinueCommand()
        {
            await _navigationService.NavigateBack();
        }
        /// <summary>
        /// Continue and get-support share one condition: both are enabled only after a failure
        /// where support is optional.
        /// </summary>
        private bool CanExecuteContinueCommand()
        {
            return HasFailed
                && IsSupportOptional;
        }

        public IAppCommand GetSupportCommand { get; }
        private async Task ExecuteGetSupportCommand()
        {
            // Passes the spectrometer from the request plus the stored failure key and message, so
            // the contact page is preset with them.
            await _navigationService.NavigateAndForget<ContactViewModel>(new ContactPresets(ContactCategory.CustomerSupport, _firmwareUpdateRequest.ConnectedSpectrometer, _failureKey, _failureMessage));
        }
        private bool CanExecuteGetSupportCommand()
        {
            return HasFailed
                && IsSupportOptional;
        }

        #endregion

        public override bool OnBackButtonPressed()
        {
            // Returns true in every state, including while the update is still running.
            return true;
        }

        /// <summary>
        /// Used only after success; the wait length comes from the Settings constant for the
        /// success case.
        /// </summary>
        private async Task DelayedNavigateBackAsync()
        {
            // wait and show the success result before navigating back.
            await Task.Delay(Settings.DelayBeforeLeavingIfFirmwareUpdateSucceededInMillis);
            await _navigationService.NavigateBack();
        }

        /// <summary>
        /// Used only when support is not optional; in that case the user cannot press get-support,
        /// because the command stays disabled while IsSupportOptional is false.
        /// </summary>
        private async Task DelayedNavigateToContactSupportAsync()
        {
            // wait and show the failure result before navigating.
            await Task.Delay(Settings.DelayBeforeLeavingIfFirmwareUpdateFailedInMillis);
            await _navigationService.NavigateAndForget<ContactViewModel>(new ContactPresets(ContactCategory.CustomerSupport, _firmwareUpdateRequest.ConnectedSpectrometer, _failureKey, _failureMessage));
        }
    }
}
