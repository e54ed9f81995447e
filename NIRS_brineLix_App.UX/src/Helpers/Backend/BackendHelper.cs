/*
 * Manages which backend region the app talks to and keeps the API service and authenticator on the
 * matching configuration. Init reuses the region stored in the settings repository, or asks the
 * user to choose one when none is stored. Setting the region stores it, rebuilds the configuration
 * and pushes it to both services, so Init or SetBackendRegion must run before those services have
 * a configuration.
 */
using System;
using System.Threading.Tasks;
using NIRS_brineLix_App.Localization;
using NIRS_brineLix_App.Models.Backend;
using NIRS_brineLix_App.Models.Selection;
using NIRS_brineLix_App.Repositories.BackendSettings;
using NIRS_brineLix_App.Services.Api;
using NIRS_brineLix_App.Services.Authentication;
using NIRS_brineLix_App.UX.Constants;
using NIRS_brineLix_App.UX.Services.UserInteraction;


namespace NIRS_brineLix_App.UX.Helpers.Backend
{
    public class BackendHelper : IBackendHelper
    {
        
        private readonly IApiService _apiService;
        private readonly IAuthenticator _authenticator;
        private readonly IBackendSettingsRepository _backendSettingsRepository;
        private readonly IUserInteractionService _userInteractionService;

        public BackendHelper(
            IApiService apiService,
            IAuthenticator authenticator,
            IBackendSettingsRepository backendSettingsRepository,
            IUserInteractionService userInteractionService
        )
        {
            Preconditions.ThrowIfNull(apiService, nameof(apiService));
            Preconditions.ThrowIfNull(authenticator, nameof(authenticator));
            Preconditions.ThrowIfNull(backendSettingsRepository, nameof(backendSettingsRepository));
            Preconditions.ThrowIfNull(userInteractionService, nameof(userInteractionService));

            _apiService = apiService;
            _authenticator = authenticator;
            _backendSettingsRepository = backendSettingsRepository;
            _userInteractionService = userInteractionService;
        }

        /// <summary>
        /// This is false while no configuration is set, because the null-conditional yields null.
        /// </summary>
        public bool IsDevelopmentStage => CurrentBackendConfiguration?.Stage is BackendStage.Development;
        public BackendRegion? CurrentBackendRegion
        {
            get => _backendSettingsRepository.BackendRegion;
            // Writing stores the region and then rebuilds the configuration, so the region and the
            // configuration stay in step.
            private set
            {
                _backendSettingsRepository.BackendRegion = value;
                SetBackendConfiguration(value);
            }
        }
        
        private void SetBackendConfiguration(BackendRegion? value)
        {
            // A null region gives a null configuration, which is still passed to both services.
            CurrentBackendConfiguration = value?.GetConfiguration(_backendSettingsRepository);
            _apiService.BackendConfiguration = CurrentBackendConfiguration;
            _authenticator.BackendConfiguration = CurrentBackendConfiguration;
        }
        
        public BackendConfiguration CurrentBackendConfiguration { get; private set; }
        
        public async Task Init()
        {
            BackendRegion? backendRegion = CurrentBackendRegion;
            if (backendRegion is null)
            {
                await SetBackendRegion();
            }
            else
            {
                // A stored region skips the prompt but must still be applied, because the
                // configuration starts unset.
                SetBackendConfiguration(backendRegion);
            }
        }
        
        public async Task<BackendRegion> SetBackendRegion()
        {
            // Only Global and China are offered, each labeled with its ToString text.
            StringBasedSelection<BackendRegion> backendRegionSelection = new StringBasedSelection<BackendRegion>(
                backendRegion => backendRegion.ToString(),
                BackendRegion.Global, BackendRegion.China
            );
                
            SelectionResult<BackendRegion> selection = await _userInteractionService.ShowSelectionOptions(AppResources.RegionChoiceTitle, backendRegionSelection);

            // If the user closes the selection without a result, the previous region stays.
            if (selection.HasResult)
            {
                CurrentBackendRegion = selection.Result;
            }

            // The fallback from Presets (Global) applies only when no region exists yet, so a
            // first run without a choice still ends with a region set.
            if (CurrentBackendRegion is null)
            {
                CurrentBackendRegion = Presets.BackendRegionFallback;
            }

            // The returned region is whichever one is now in effect: the user's choice, the
            // earlier stored region or the fallback.
            return CurrentBackendRegion;

        }
    }
}
