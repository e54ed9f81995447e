/*
 * Supplies the version strings shown on an About screen: app, cloud backend, cloud API and
 * hardware connector. The constructor fills the app, API and connector versions at once from
 * injected services or a fixed value. The cloud version is fetched asynchronously in
 * InitializeAsync. The back command opens the settings screen directly instead of popping the
 * navigation stack.
 */
using System.Threading.Tasks;
using NIRS_brineLix_App.Localization;
using NIRS_brineLix_App.Models.Backend;
using NIRS_brineLix_App.Models.HardwareAbstraction;
using NIRS_brineLix_App.Services.AppInfo;
using NIRS_brineLix_App.Services.Backend;
using NIRS_brineLix_App.Services.Thread;
using NIRS_brineLix_Mobile.Commands;
using NIRS_brineLix_Mobile.Services.Navigation;
using NIRS_brineLix_Mobile.ViewModels.Base;
namespace NIRS_brineLix_Mobile.ViewModels
{
    public class AboutViewModel : ViewModelBase
    {
        private readonly IAppInfo _appInfo;
        private readonly IBackendService _backendService;
        private readonly IHardwareAbstractionInfo _hardwareAbstractionInfo;
        private string _appVersion;
        private string _cloudVersion;
        private string _cloudApiVersion;
        private string _hardwareConnectorVersion;

        public AboutViewModel(IAppInfo appInfo,
            IBackendService backendService,
            IHardwareAbstractionInfo hardwareAbstractionInfo,
            INavigationService navigationService,
            IThreadService threadService)
            : base(navigationService, threadService)
        {
            _appInfo = appInfo;
            _backendService = backendService;
            _hardwareAbstractionInfo = hardwareAbstractionInfo;
            Title = AppResources.About;

            // Backing fields are assigned directly rather than through the properties, so
            // SetProperty is not called while the object is still being built.
            _appVersion = _appInfo.Version;
            // The cloud API version is a fixed value here and is never queried from the backend,
            // unlike the cloud build id.
            _cloudApiVersion = "10";
            _hardwareConnectorVersion = _hardwareAbstractionInfo.Version;

            NavigateBackCommand = new AppCommand(async() => await ExecuteNavigateBackCommand());
        }

        /// <summary>
        /// Only the cloud version needs a backend round trip, and navigationData is ignored. If the
        /// service returns null, the null-conditional access leaves CloudVersion null instead of
        /// throwing.
        /// </summary>
        public override async Task InitializeAsync(object navigationData)
        {
            BackendVersion backendVersion = await _backendService.GetBackendVersion();
            // Assigning through the property rather than the field lets SetProperty handle the
            // update, so a view already bound to CloudVersion can pick up the late value.
            CloudVersion = backendVersion?.BuildId;
        }

        public string AppVersion
        {
            get { return _appVersion; }
            set { SetProperty(ref _appVersion, value); }
        }

        public string CloudVersion
        {
            get { return _cloudVersion; }
            set { SetProperty(ref _cloudVersion, value); }
        }

        public string CloudApiVersion
        {
            get { return _cloudApiVersion; }
            set { SetProperty(ref _cloudApiVersion, value); }
        }

        public string HardwareConnectorVersion
        {
            get { return _hardwareConnectorVersion; }
            set { SetProperty(ref _hardwareConnectorVersion, value); }
        }

        public IAppCommand NavigateBackCommand { get; }

        /// <summary>
        /// Targets SettingsViewModel explicitly, so "back" always lands on settings whatever page
        /// opened this one.
        /// </summary>
        private async Task ExecuteNavigateBackCommand()
        {
            await _navigationService.NavigateTo<SettingsViewModel>();
        }
    }
}
