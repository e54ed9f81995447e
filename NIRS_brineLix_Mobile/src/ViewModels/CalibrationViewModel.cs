/*
 * Runs a multi-step spectrometer calibration on screen. InitializeAsync builds a calibration
 * handler for the spectrometer passed as navigation data, subscribes to its events and to the
 * calibrator status stream, then starts the calibration. Each proceeded event copies the current
 * step into the bindable properties. Success, failure and cancellation each unsubscribe before
 * acting: success and cancellation navigate back, while failure enables the Continue, Retry and
 * Get Support commands. The proceed command is available only when the current step requires a
 * scan and the calibrator reports Ready, and hardware back is blocked throughout.
 */
using NIRS_brineLix_App.Localization;
using NIRS_brineLix_App.Models.Calibration;
using NIRS_brineLix_App.Models.Spectrometer;
using NIRS_brineLix_App.Models.Spectrometer.Calibration;
using NIRS_brineLix_App.Services.Thread;
using NIRS_brineLix_App.UX.Constants;
using NIRS_brineLix_App.UX.Events.Calibration;
using NIRS_brineLix_App.UX.Factories.Calibration;
using NIRS_brineLix_App.UX.Helpers.Calibration;
using NIRS_brineLix_App.UX.Models.Contact;
using NIRS_brineLix_Mobile.Commands;
using NIRS_brineLix_Mobile.Services.Navigation;
using System;
using System.Threading.Tasks;

namespace NIRS_brineLix_Mobile.ViewModels
{
	public class CalibrationViewModel : ViewModels.Base.ViewModelBase
	{
		private readonly ICalibrationHandlerFactory _calibrationHandlerFactory;

		/// <summary>
		/// Null until InitializeAsync gets a handler from the factory; the handlers and commands
		/// below assume it is set.
		/// </summary>
		private ICalibrationHandler _calibrationHandler;
		/// <summary>
		/// Kept so DeregisterEventHandlers can dispose the calibrator status subscription.
		/// </summary>
		private IDisposable _calibratorStatusSubscription;

		private int _totalSteps;
		private int _stepNumber;
		private string _description;
		private string _instruction;
		private string _imageSource;
		private bool _isUserActionRequired;
		private bool _isSpectrometerReady;
		private bool _calibrationFailed;

		public CalibrationViewModel(
			ICalibrationHandlerFactory calibrationHandlerFactory,
			INavigationService navigationService,
			IThreadService threadService
		) : base(navigationService, threadService)
		{
			_calibrationHandlerFactory = calibrationHandlerFactory;

			IsAppBarEnabled = false;

			Title = AppResources.Calibration;

            CancelCalibrationCommand = new AppCommand(ExecuteCancelCalibrationCommand, CanExecuteCancelCalibrationCommand);

            ContinueCommand = new AppCommand(async () => await ExecuteContinueCommand(), CanExecuteContinueCommand);
            RetryCommand = new AppCommand(async () => await ExecuteRetryCommand(), CanExecuteRetryCommand);
            GetSupportCommand = new AppCommand(async () => await ExecuteGetSupportCommand(), CanExecuteGetSupportCommand);
            
            ActionCommand = new AppCommand(async () => await ExecuteProceedCalibrationCommand(), CanExecuteProceedCalibrationCommand);
		}

        #region Base View Model Members

        public override async Task InitializeAsync(object navigationData)
        {
            // A direct cast, so navigation data of any other type throws InvalidCastException.
            ConnectedSpectrometer connectedSpectrometer = (ConnectedSpectrometer) navigationData;

            _calibrationHandler = await _calibrationHandlerFactory.Create(connectedSpectrometer);

            // The factory may return null, in which case nothing is subscribed or started and the
            // page simply leaves.
            if (_calibrationHandler == null)
            {
                await _navigationService.NavigateBack();
                return;
            }

            // Handlers are attached before StartCalibration, so events raised as soon as
            // calibration starts reach this view model.
            RegisterEventHandlers();

            TotalSteps = _calibrationHandler.TotalSteps;

            await _calibrationHandler.StartCalibration();
        }

		private void RegisterEventHandlers()
		{
			_calibrationHandler.CalibrationProceeded += CalibrationHelper_CalibrationProceeded;
			_calibrationHandler.CalibrationSucceeded += CalibrationHelper_CalibrationSucceeded;
            _calibrationHandler.CalibrationFailed += CalibrationHandler_CalibrationFailed;
            _calibrationHandler.CalibrationCanceled += CalibrationHelper_CalibrationCanceled;
            
			// Each status the calibrator publishes updates IsSpectrometerReady through
			// OnNextCalibratorStatus.
			_calibratorStatusSubscription = _calibrationHandler.Calibrator.Status.Subscribe(OnNextCalibratorStatus);
		}

		/// <summary>
		/// Called from each terminal handler (success, failure, cancel). It must run only after
		/// RegisterEventHandlers, since it disposes the status subscription created there.
		/// </summary>
		private void DeregisterEventHandlers()
		{
			_calibrationHandler.CalibrationProceeded -= CalibrationHelper_CalibrationProceeded;
			_calibrationHandler.CalibrationSucceeded -= CalibrationHelper_CalibrationSucceeded;
            _calibrationHandler.CalibrationFailed -= CalibrationHandler_CalibrationFailed;
			_calibrationHandler.CalibrationCanceled -= CalibrationHelper_CalibrationCanceled;

			_calibratorStatusSubscription.Dispose();
		}

        #endregion
        
        private void CalibrationHelper_CalibrationProceeded(object sender, CalibrationProceededEventArgs e)
        {
            HandleCalibrationProcedure(e.CalibrationStep);
        }

        #region Handling

        private void HandleCalibrationProcedure(CalibrationStep calibrationStep)
        {
            StepNumber = calibrationStep.StepNumber;
            Description = calibrationStep.Description;
            Instruction = calibrationStep.Instruction;
            ImageSource = calibrationStep.ImageSource;
            // ScanRequired decides whether the step waits for the user, and that flag gates both
            // the cancel and proceed commands.
            IsUserActionRequired = calibrationStep.ScanRequired;
        }

		private async void CalibrationHelper_CalibrationSucceeded(object sender, CalibrationProceededEventArgs e)
		{
            await HandleCalibrationSuccess(e.CalibrationStep);
		}

        /// <summary>
        /// Unsubscribes first so no further events arrive, then shows the final step before
        /// leaving.
        /// </summary>
        private async Task HandleCalibrationSuccess(CalibrationStep calibrationStep)
        {
            DeregisterEventHandlers();

            HandleCalibrationProcedure(calibrationStep);

            await LeaveWithDelay();
        }

        private async Task LeaveWithDelay()
        {
            // The delay comes from Settings and keeps the final step visible for that many
            // milliseconds before navigating back.
            await Task.Delay(Settings.DelayBeforeLeavingIfCalibrationSucceededInMillis);

            await _navigationService.NavigateBack();
        }

        private void CalibrationHandler_CalibrationFailed(object sender, EventArgs e)
        {
            DeregisterEventHandlers();

            // The page stays open; setting this flag enables Continue, Retry and Get Support.
            CalibrationFailed = true;
        }

		private async void CalibrationHelper_CalibrationCanceled(object sender, EventArgs e)
		{
			await HandleCalibrationCancellation();
		}

		private Task HandleCalibrationCancellation()
		{
            DeregisterEventHandlers();

            return _navigationService.NavigateBack();
		}

		private void OnNextCalibratorStatus(CalibratorStatus calibratorStatus)
		{
			// Any status other than Ready counts as not ready. For example, a step with
			// ScanRequired true stays blocked until Ready arrives.
			IsSpectrometerReady = calibratorStatus == CalibratorStatus.Ready;
		}

        #endregion

        #region Properties

        public int TotalSteps
        {
            get => _totalSteps;
            set => SetProperty(ref _totalSteps, value);
        }

		public int StepNumber
		{
			get => _stepNumber;
			set => SetProperty(ref _stepNumber, value);
		}

		public string Description
		{
			get => _description;
			set => SetProperty(ref _description, value);
		}

		public string Instruction
		{
			get => _instruction;
			set => SetProperty(ref _instruction, value);
		}

		public string ImageSource
		{
			get => _imageSource;
			set => SetProperty(ref _imageSource, value);
		}

		public bool IsUserActionRequired
		{
			get => _isUserActionRequired;
			// This setter and the two below refresh commands because the CanExecute methods
			// further down read these flags.
			set => SetPropertyAndRefreshCommands(ref _isUserActionRequired, value);
		}

		public bool IsSpectrometerReady
		{
			get => _isSpectrometerReady;
			set => SetPropertyAndRefreshCommands(ref _isSpectrometerReady, value);
		}

		public bool CalibrationFailed
		{
			get => _calibrationFailed;
			set => SetPropertyAndRefreshCommands(ref _calibrationFailed, value);
		}

		#endregion

        #region Commands

		#region CancelCalibration

        public IAppCommand CancelCalibrationCommand { get; }

		/// <summary>
		/// Only asks the handler to cancel; navigation happens when its CalibrationCanceled event
		/// arrives.
		/// </summary>
		private void ExecuteCancelCalibrationCommand() => _calibrationHandler.CancelCalibration();
        private bool CanExecuteCancelCalibrationCommand() => IsUserActionRequired;

		#endregion

		#region Continue

        public IAppCommand ContinueCommand { get; }

        private async Task ExecuteContinueCommand() => await _navigationService.NavigateBack();
        private bool CanExecuteContinueCommand() => CalibrationFailed;
        
		#endregion

		#region Retry

        public IAppCommand RetryCommand { get; }

        /// <summary>
        /// Replaces this page with a new calibration for the same spectrometer, so a fresh handler
        /// is created in that view model's InitializeAsync.
        /// </summary>
        private async Task ExecuteRetryCommand() => await _navigationService.NavigateAndForget<CalibrationViewModel>(_calibrationHandler.Calibrator.ConnectedSpectrometer);
        private bool CanExecuteRetryCommand() => CalibrationFailed;
        
		#endregion

		#region GetSupport

        public IAppCommand GetSupportCommand { get; }

        private async Task ExecuteGetSupportCommand()
        {
            // Opens the contact page preset to customer support, with the spectrometer attached.
            await _navigationService.NavigateAndForget<ContactViewModel>(new ContactPresets(ContactCategory.CustomerSupport, _calibrationHandler.Calibrator.ConnectedSpectrometer));
        }

        private bool CanExecuteGetSupportCommand() => CalibrationFailed;

		#endregion

		#region ProceedCalibration

        public override IAppCommand ActionCommand { get; }

		private async Task ExecuteProceedCalibrationCommand() => await _calibrationHandler.ProceedCalibration();
		/// <summary>
		/// ActionCommand overrides the base action and advances the calibration, and both flags
		/// must be true for it to run.
		/// </summary>
		private bool CanExecuteProceedCalibrationCommand() => IsUserActionRequired && IsSpectrometerReady;

		#endregion

        #endregion
        
		public override bool OnBackButtonPressed()
		{
			// We need to disable back for this view model

			// Otherwise it would possible to navigate away, while the calibration is not yet completed,
			// This would lead to an inconsistent app state
			return true;
		}
	}
}
