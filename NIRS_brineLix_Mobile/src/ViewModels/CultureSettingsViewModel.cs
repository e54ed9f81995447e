/*
 * Lets the user pick the app's culture from a supported list. On initialization the list is
 * fetched from the culture helper. Choosing an entry asks the helper to make it the preferred and
 * current culture, then goes to the home page if that succeeded. One busy flag,
 * IsTransferringData, is raised around each helper call, and the guards of both the load and
 * change commands read it, so neither can start while a call is in flight. The current culture is
 * read from the culture service once, when the view model is built.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using NIRS_brineLix_App.Models.Culture;
using NIRS_brineLix_App.Services.Culture;
using NIRS_brineLix_App.Services.Thread;
using NIRS_brineLix_App.UX.Helpers.Culture;
using NIRS_brineLix_Mobile.Commands;
using NIRS_brineLix_Mobile.Services.Navigation;
using NIRS_brineLix_Mobile.ViewModels.Base;
using static NIRS_brineLix_App.Localization.AppResources;

namespace NIRS_brineLix_Mobile.ViewModels
{
    public class CultureSettingsViewModel : ViewModelBase
    {
        #region Private Variables

        private readonly ICultureHelper _cultureHelper;

        private readonly ICultureService _cultureService;

        private List<Culture> _supportedCultures;
        
        private ReducedCulture _currentCulture;

        private bool _isTransferringData;

        #endregion
        
        #region Constructors

        public CultureSettingsViewModel(ICultureHelper cultureHelper, ICultureService cultureService, INavigationService navigationService, IThreadService threadService)
            : base(navigationService, threadService)
        {
            _cultureHelper = cultureHelper;
            _cultureService = cultureService;

            Title = Settings;
            _supportedCultures = new List<Culture>();
            // Read only here; a successful change navigates away instead of updating this value.
            _currentCulture = _cultureService.CurrentAppCulture;

            NavigateBackCommand = new AppCommand(async() => await ExecuteNavigateBackCommand());
            LoadCulturesCommand = new AppCommand(async() => await ExecuteLoadCulturesCommand(), CanExecuteLoadCulturesCommand);
            ChangeCultureCommand = new AppCommand<Culture>(async (culture) => await ExecuteChangeCultureCommand(culture), CanExecuteChangeCultureCommand);
        }

        #endregion

        #region Overrides

        /// <summary>
        /// Calls the load method directly, so it runs even when the LoadCulturesCommand guard would
        /// refuse it.
        /// </summary>
        public override Task InitializeAsync(object navigationData) => ExecuteLoadCulturesCommand();

        #endregion

        #region Public Properties

        public List<Culture> SupportedCultures
        {
            get => _supportedCultures;
            set => SetProperty(ref _supportedCultures, value);
        }

        public ReducedCulture CurrentCulture
        {
            get => _currentCulture;
            set => SetProperty(ref _currentCulture, value);
        }

        public bool IsTransferringData
        {
            get => _isTransferringData;
            // Uses SetPropertyAndRefreshCommands rather than SetProperty because both CanExecute
            // guards below depend on this flag.
            set => SetPropertyAndRefreshCommands(ref _isTransferringData, value);
        }

        #endregion

        #region Navigate Back Command

        public IAppCommand NavigateBackCommand { get; }

        private async Task ExecuteNavigateBackCommand()
            => await _navigationService.NavigateBack();
        
        #endregion

        #region Load Cultures Command

        public IAppCommand LoadCulturesCommand { get; }

        private async Task ExecuteLoadCulturesCommand()
        {
            IsTransferringData = true;
            SupportedCultures = await _cultureHelper.GetSupportedCultures();
            IsTransferringData = false;
        }
        
        private bool CanExecuteLoadCulturesCommand() => !IsTransferringData;

        #endregion

        #region Change Culture Command

        public IAppCommand ChangeCultureCommand { get; }

        private async Task ExecuteChangeCultureCommand(Culture culture)
        {
            // Picking the culture already in effect does nothing: no busy flag, no helper call and
            // no navigation.
            if ((ReducedCulture)culture == CurrentCulture)
                return;

            IsTransferringData = true;
            var wasSuccess = await _cultureHelper.SetPreferredAndCurrentCulture(culture);
            IsTransferringData = false;
            
            // When the helper reports failure, the page stays open and CurrentCulture keeps its
            // old value.
            if (wasSuccess)
                await _navigationService.NavigateToHome();
        }

        private bool CanExecuteChangeCultureCommand(Culture culture) => !IsTransferringData;

        #endregion
    }
}
