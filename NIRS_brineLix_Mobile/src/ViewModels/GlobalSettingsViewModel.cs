/*
 * Backs the settings screen. It reads the current culture, the wavelength display flag, the
 * geolocator flag, the global calibration reference identifier and the calibration recommendation
 * time span into bindable properties, and exposes commands that navigate to sub-screens, save the
 * time span and reload use cases. The two boolean toggles write straight through to the user
 * settings manager from their setters. The time span is instead staged in a selected value and
 * only persisted by the save command, which is enabled only while the selected and stored spans
 * differ. The calibration reference helper's change event and the use case manager's loading
 * stream keep the view in sync; both are attached in the constructor and detached through
 * Terminate.
 */
using System;
using System.Collections.ObjectModel;
using System.Threading.Tasks;
using NIRS_brineLix_App.Localization;
using NIRS_brineLix_App.Models.Culture;
using NIRS_brineLix_App.Models.Time;
using NIRS_brineLix_App.Services.Culture;
using NIRS_brineLix_Mobile.ViewModels.Base;
using NIRS_brineLix_Mobile.Commands;
using NIRS_brineLix_App.UX.Events.CalibrationReference;
using NIRS_brineLix_App.UX.Events.Spectrometer;
using NIRS_brineLix_App.UX.Constants;
using NIRS_brineLix_App.UX.Helpers.CalibrationReference;
using NIRS_brineLix_App.UX.Helpers.Spectrometer;
using NIRS_brineLix_App.UX.Helpers.UseCase;
using NIRS_brineLix_App.UX.Helpers.UserSettings;
using NIRS_brineLix_App.UX.Models.Contact;
using NIRS_brineLix_App.UX.Models.UseCase;
using NIRS_brineLix_Mobile.Models.Onboarding;
using NIRS_brineLix_Mobile.Services.Navigation;
using NIRS_brineLix_App.Services.Thread;

namespace NIRS_brineLix_Mobile.ViewModels
{
    public class GlobalSettingsViewModel : ViewModelBase
    {
        private readonly ICalibrationReferenceHelper _calibrationReferenceHelper;
        private readonly ICultureService _cultureService;
        private readonly IUseCaseManager _useCaseManager;
        private readonly IUserAppSettingsManager _userAppSettingsManager;

        /// <summary>
        /// Handle for the use case loading stream subscription; disposing it in
        /// DeregisterEventHandlers is how this class stops receiving loading events.
        /// </summary>
        private System.IDisposable _useCaseLoadingSubscription;

        public GlobalSettingsViewModel(
            ICalibrationReferenceHelper calibrationReferenceHelper, 
            ICultureService cultureService, 
            INavigationService navigationService,
            IThreadService threadService, 
            IUseCaseManager useCaseManager,
            IUserAppSettingsManager userAppSettingsManager
            )
            : base(navigationService, threadService)
        {
            _calibrationReferenceHelper = calibrationReferenceHelper;
            _cultureService = cultureService;
            _useCaseManager = useCaseManager;
            _userAppSettingsManager = userAppSettingsManager;

            Title = AppResources.Settings;

            // Backing fields are assigned directly rather than through the properties, so the
            // setters' write-back callbacks and command refreshes do not run during construction;
            // going through ShowWavelength or IsGeolocatorActive here would write the just-read
            // values straight back to the settings manager.
            _currentCulture = _cultureService.CurrentAppCulture;
            _showWavelength = _userAppSettingsManager.ShowSpectraWithWavelength;
            _isGeolocatorActive = _userAppSettingsManager.IsGeolocatorActive;
            _calibrationReferenceIdentifier = _calibrationReferenceHelper.GetGlobalCalibrationReferenceIdentifierForUser();
            _allowedCalibrationRecommendationTimeSpans = NIRS_brineLix_App.UX.Constants.Settings.AllowedCalibrationRecommendationTimeSpans;
            // Stored and selected start equal, so the save command starts disabled until the user
            // picks a different span.
            _storedCalibrationRecommendationTimeSpan = _userAppSettingsManager.CalibrationRecommendationTimeSpan;
            _selectedCalibrationRecommendationTimeSpan = _userAppSettingsManager.CalibrationRecommendationTimeSpan;
            
            NavigateBackCommand = new AppCommand(async () => { await ExecuteNavigateBackCommand(); });
            NavigateToCultureSettingsCommand = new AppCommand(async (Object s) => { await ExecuteNavigateToCultureSettingsCommand(); });
            NavigateToCalibrationReferenceInputCommand = new AppCommand(async () => { await ExecuteNavigateToCalibrationReferenceInputCommand(); });
            // Only this command and the load command take a can-execute predicate; their enabled
            // state depends on properties whose setters call SetPropertyAndRefreshCommands.
            SaveCalibrationRecommendationTimeSpanCommand = new AppCommand(ExecuteSaveCalibrationRecommendationTimeSpanCommand, CanExecuteSaveCalibrationRecommendationTimeSpanCommand);
            LoadUseCasesCommand = new AppCommand(async () => { await ExecuteLoadUseCasesCommand(); }, CanExecuteLoadUseCasesCommand);
            NavigateToAdvancedSettingsCommand =
                new AppCommand(async () => { await ExecuteNavigateToAdvancedSettingsCommand(); });
            NavigateToQuickBehaviorSettingsCommand =
                new AppCommand(async () => { await ExecuteNavigateToQuickBehaviorSettingsCommand(); });

            // The helper and manager hold delegates pointing at this instance from here on,
            // keeping it reachable until Terminate removes them.
            RegisterEventHandlers();
        }

        private void RegisterEventHandlers()
        {
            _calibrationReferenceHelper.GlobalCalibrationReferenceChanged += CalibrationReferenceHelper_GlobalCalibrationReferenceChanged;
            _useCaseLoadingSubscription = _useCaseManager.UseCaseLoadingEvent.Subscribe(OnNextUseCaseLoadingEvent);
        }

        private void DeregisterEventHandlers()
        {
            _calibrationReferenceHelper.GlobalCalibrationReferenceChanged -= CalibrationReferenceHelper_GlobalCalibrationReferenceChanged;
            // Null-conditional because the handle is only set once RegisterEventHandlers has run.
            _useCaseLoadingSubscription?.Dispose();
        }

        private void CalibrationReferenceHelper_GlobalCalibrationReferenceChanged(object sender, GlobalCalibrationReferenceChangedEventArgs e)
        {
            CalibrationReferenceIdentifier = e.CalibrationReferenceIdentifier;
        }

        /// <summary>
        /// Only Started and Finished change the flag; any other event subtype falls through the
        /// switch untouched. Because the flag follows the manager's events, a load started
        /// elsewhere also disables LoadUseCasesCommand here, and it re-enables only after a
        /// Finished event arrives.
        /// </summary>
        private void OnNextUseCaseLoadingEvent(IUseCaseManager.UseCaseLoading useCaseLoadingEvent)
        {
            switch (useCaseLoadingEvent)
            {
                case IUseCaseManager.UseCaseLoading.Started _:
                    IsLoadingUseCases = true;
                    break;
                case IUseCaseManager.UseCaseLoading.Finished _:
                    IsLoadingUseCases = false;
                    break;
            }
        }

        public override void Terminate()
        {
            DeregisterEventHandlers();
        }

        private ReducedCulture _currentCulture;
        public ReducedCulture CurrentCulture
        {
            get => _currentCulture;
            set => SetProperty(ref _currentCulture, value);
        }

        private bool _showWavelength;
        public bool ShowWavelength
        {
            get => _showWavelength;
            // The third argument writes the new value through to the user settings, so toggling
            // persists without a save step, unlike the calibration time span.
            set => SetProperty(ref _showWavelength, value, () => { _userAppSettingsManager.ShowSpectraWithWavelength = value; });
        }

        private bool _isGeolocatorActive;
        public bool IsGeolocatorActive
        {
            get => _isGeolocatorActive;
            // Same write-through pattern as ShowWavelength, targeting the geolocator setting.
            set => SetProperty(ref _isGeolocatorActive, value, () => { _userAppSettingsManager.IsGeolocatorActive = value; });
        }

        private string _calibrationReferenceIdentifier;
        public string CalibrationReferenceIdentifier
        {
            get => _calibrationReferenceIdentifier;
            // Set both at construction and from GlobalCalibrationReferenceChanged, so the
            // identifier shown follows any change the helper reports, not only the value read at
            // start.
            set => SetProperty(ref _calibrationReferenceIdentifier, value);
        }

        private ReadOnlyCollection<Hours> _allowedCalibrationRecommendationTimeSpans;
        public ReadOnlyCollection<Hours> AllowedCalibrationRecommendationTimeSpans
        {
            get => _allowedCalibrationRecommendationTimeSpans;
            set => SetProperty(ref _allowedCalibrationRecommendationTimeSpans, value);
        }

        private Hours _storedCalibrationRecommendationTimeSpan;
        public Hours StoredCalibrationRecommendationTimeSpan
        {
            get => _storedCalibrationRecommendationTimeSpan;
            // Refreshes commands because the save command's can-execute check compares this value
            // with the selected span.
            set => SetPropertyAndRefreshCommands(ref _storedCalibrationRecommendationTimeSpan, value);
        }

        private Hours _selectedCalibrationRecommendationTimeSpan;
        public Hours SelectedCalibrationRecommendationTimeSpan
        {
            get => _selectedCalibrationRecommendationTimeSpan;
            // Bound to the user's choice; each change re-evaluates whether saving is possible.
            set => SetPropertyAndRefreshCommands(ref _selectedCalibrationRecommendationTimeSpan, value);
        }

        private bool _isLoadingUseCases;
        public bool IsLoadingUseCases
        {
            get => _isLoadingUseCases;
            // Refreshes commands so LoadUseCasesCommand's can-execute check is re-evaluated when
            // loading starts or finishes.
            set => SetPropertyAndRefreshCommands(ref _isLoadingUseCases, value);
        }
        
        public IAppCommand NavigateBackCommand { get; }
        private async Task ExecuteNavigateBackCommand()
        {
            await _navigationService.NavigateBack();
        }

        public IAppCommand NavigateToCultureSettingsCommand { get; }
        private async Task ExecuteNavigateToCultureSettingsCommand()
        {
            await _navigationService.NavigateTo<CultureSettingsViewModel>();
        }

        public IAppCommand NavigateToCalibrationReferenceInputCommand { get; }
        private async Task ExecuteNavigateToCalibrationReferenceInputCommand()
        {
            await _navigationService.NavigateTo<CalibrationReferenceInputViewModel>();
        }

        public IAppCommand SaveCalibrationRecommendationTimeSpanCommand { get; }
        /// <summary>
        /// Example: with stored span A and selected span B, saving is enabled; after this runs the
        /// manager holds B, the stored span is read back as B, and the can-execute comparison turns
        /// false. Reading back from the manager makes the stored span reflect what the manager
        /// returns after the write.
        /// </summary>
        private void ExecuteSaveCalibrationRecommendationTimeSpanCommand()
        {
            _userAppSettingsManager.CalibrationRecommendationTimeSpan = SelectedCalibrationRecommendationTimeSpan;

            // We must update the stored TimeSpan so that the save button
            // cannot be pressed anymore.
            StoredCalibrationRecommendationTimeSpan = _userAppSettingsManager.CalibrationRecommendationTimeSpan;
        }
        private bool CanExecuteSaveCalibrationRecommendationTimeSpanCommand()
        {
            // Enabled exactly when the user's pick differs from the persisted span; re-selecting
            // the stored span disables saving again.
            return StoredCalibrationRecommendationTimeSpan != SelectedCalibrationRecommendationTimeSpan;
        }

        public IAppCommand LoadUseCasesCommand { get; }
        private async Task ExecuteLoadUseCasesCommand()
        {
            // Both refresh flags are set, so the manager is also asked to refresh display and
            // predefined metadata templates along with the compatible use cases.
            await _useCaseManager.LoadCompatibleUseCases(new UseCaseDataLoadingOptions
            {
                ShouldRefreshDisplayTemplates = true,
                ShouldRefreshPredefinedMetadataTemplates = true
            });
        }
        private bool CanExecuteLoadUseCasesCommand()
        {
            return !IsLoadingUseCases;
        }

        public IAppCommand NavigateToAdvancedSettingsCommand { get; }
        private async Task ExecuteNavigateToAdvancedSettingsCommand()
        {
            await _navigationService.NavigateTo<AdvancedSettingsViewModel>();
        }

        public IAppCommand NavigateToQuickBehaviorSettingsCommand { get; }
        private async Task ExecuteNavigateToQuickBehaviorSettingsCommand()
        {
            // Unlike the other navigations here, this one passes true as navigation data to the
            // target view model.
            await _navigationService.NavigateTo<QuickBehaviorSettingsViewModel>(true);
        }
    }
}
