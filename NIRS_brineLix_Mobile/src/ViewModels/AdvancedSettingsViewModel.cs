/*
 * Exposes two spectrometer power toggles, disconnect on sleep and reconnect on resume, stored
 * through the user app settings manager. It also provides navigation back and to the timeout
 * settings. Initial values are read from the manager in the constructor. Each setter writes the
 * new value back through a callback passed to SetProperty. Changing the disconnect toggle also
 * resets the reconnect toggle to false.
 */
using System.Threading.Tasks;
using NIRS_brineLix_App.Localization;
using NIRS_brineLix_App.Services.Thread;
using NIRS_brineLix_App.UX.Helpers.UserSettings;
using NIRS_brineLix_Mobile.Commands;
using NIRS_brineLix_Mobile.Services.Navigation;
using NIRS_brineLix_Mobile.ViewModels.Base;

namespace NIRS_brineLix_Mobile.ViewModels
{
    public class AdvancedSettingsViewModel : ViewModelBase
    {
        #region fields

        private readonly IUserAppSettingsManager _userAppSettingsManager;
        private bool _disconnectSpectrometerOnSleep;
        private bool _reconnectSpectrometerOnResume;

        #endregion

        #region constructors

        public AdvancedSettingsViewModel(INavigationService navigationService,
            IThreadService threadService,
            IUserAppSettingsManager userAppSettingsManager) : base(navigationService, threadService)
        {
            _userAppSettingsManager = userAppSettingsManager;
            Title = AppResources.Settings;

            // Fields are set directly so the persistence callbacks in the setters are not involved
            // when loading the stored values.
            _disconnectSpectrometerOnSleep = _userAppSettingsManager.DisconnectSpectrometerOnSleep;
            _reconnectSpectrometerOnResume = _userAppSettingsManager.ReconnectSpectrometerOnResume;

            NavigateBackCommand = new AppCommand(async () => await ExecuteNavigateBackCommand());
            NavigateToTimeoutSettingsCommand = new AppCommand(async () => await ExecuteNavigateToTimeoutSettingsCommand());
        }

        #endregion

        #region properties

        public bool DisconnectSpectrometerOnSleep
        {
            get { return _disconnectSpectrometerOnSleep; }
            // The change handler is handed to SetProperty, so persistence and the dependent reset
            // are tied to this property's update path.
            set { SetProperty(ref _disconnectSpectrometerOnSleep, value, () => OnDisconnectSpectrometerOnSleepChanged(value)); }
        }

        /// <summary>
        /// Stores the new value, then clears the reconnect option through its property, so that
        /// setter's callback stores false too. For example, with reconnect on, switching disconnect
        /// on or off leaves the manager with the new disconnect value and reconnect false.
        /// </summary>
        private void OnDisconnectSpectrometerOnSleepChanged(bool disconnectSpectrometerOnSleep)
        {
            _userAppSettingsManager.DisconnectSpectrometerOnSleep = disconnectSpectrometerOnSleep;
            ReconnectSpectrometerOnResume = false;
        }

        public bool ReconnectSpectrometerOnResume
        {
            get { return _reconnectSpectrometerOnResume; }
            // Persists directly to the manager with no dependent changes.
            set { SetProperty(ref _reconnectSpectrometerOnResume, value, () => _userAppSettingsManager.ReconnectSpectrometerOnResume = value); }
        }

        #endregion

        #region commands

        public IAppCommand NavigateBackCommand { get; }
        public IAppCommand NavigateToTimeoutSettingsCommand { get; }

        private async Task ExecuteNavigateBackCommand()
        {
            await _navigationService.NavigateBack();
        }

        /// <summary>
        /// Returns the navigation task without async/await; callers awaiting it see the same
        /// completion and exceptions.
        /// </summary>
        private Task ExecuteNavigateToTimeoutSettingsCommand()
        {
            return _navigationService.NavigateTo<TimeoutSettingsViewModel>();
        }

        #endregion
    }
}
