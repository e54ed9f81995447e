/*
 * Keeps the app's current culture in step across the culture service, the API service and the
 * signed-in user. The culture can come from three places: the user, applied whenever the current
 * user changes; the current backend region, used as a default; or an explicit choice, which is
 * also persisted and triggers a reload of compatible use cases. Failures in the synchronous
 * setters are only logged, while the async methods also show a dialog.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using NIRS_brineLix_App.Models.Culture;
using NIRS_brineLix_App.Repositories.Culture;
using NIRS_brineLix_App.Services.Api;
using NIRS_brineLix_App.Services.Culture;
using NIRS_brineLix_App.UX.Events.User;
using NIRS_brineLix_App.UX.Helpers.Backend;
using NIRS_brineLix_App.UX.Helpers.Exception;
using NIRS_brineLix_App.UX.Helpers.UseCase;
using NIRS_brineLix_App.UX.Helpers.User;
using NIRS_brineLix_App.UX.Models.UseCase;

namespace NIRS_brineLix_App.UX.Helpers.Culture
{
    public class CultureHelper : ICultureHelper
    {
        private readonly IApiService _apiService;
        private readonly IBackendHelper _backendHelper;
        private readonly ICultureRepository _cultureRepository;
        private readonly ICultureService _cultureService;
        private readonly IExceptionHelper _exceptionHelper;
        private readonly IUseCaseManager _useCaseManager;
        private readonly IUserManager _userManager;

        public CultureHelper(IApiService apiService, IBackendHelper backendHelper, ICultureRepository cultureRepository, ICultureService cultureService, IExceptionHelper exceptionHelper, IUseCaseManager useCaseManager, IUserManager userManager)
        {
            _apiService = apiService;
            _backendHelper = backendHelper;
            _cultureRepository = cultureRepository;
            _cultureService = cultureService;
            _exceptionHelper = exceptionHelper;
            _useCaseManager = useCaseManager;
            _userManager = userManager;

            // Each user change reapplies a culture. A user without a culture, or no user at all,
            // falls back to the region default through SetCurrentCulture.
            _userManager.CurrentUserChanged += (sender, e) =>
            {
                SetCurrentCulture(e.User?.UserCulture);
            };
        }

        public async Task<List<NIRS_brineLix_App.Models.Culture.Culture>> GetSupportedCultures()
        {
            try
            {
                return await _cultureRepository.GetSupportedCultures();
            }
            catch (System.Exception exception)
            {
                await _exceptionHelper.LogExceptionAndShowDialog(exception, nameof(GetSupportedCultures));
                // On failure, callers receive an empty list rather than null, so they can iterate
                // it without checks.
                return new List<NIRS_brineLix_App.Models.Culture.Culture>();
            }
        }

        public void SetCurrentCultureToDefault()
        {
            try
            {
                // The default is derived from the current backend region, so it follows whichever
                // backend is selected.
                ReducedCulture currentCulture = _backendHelper.CurrentBackendRegion.GetCulture(_cultureService);
                _cultureService.CurrentAppCulture = currentCulture;
                _apiService.Culture = currentCulture;
            }
            catch (System.Exception exception)
            {
                _exceptionHelper.LogException(exception, nameof(SetCurrentCultureToDefault));
            }
        }

        public void SetCurrentCulture(ReducedCulture culture)
        {
            // Null is treated as a request for the default culture.
            if (culture == null)
            {
                SetCurrentCultureToDefault();
                return;
            }

            try
            {
                _cultureService.CurrentAppCulture = culture;
                _apiService.Culture = culture;
            }
            catch (System.Exception exception)
            {
                _exceptionHelper.LogException(exception, nameof(SetCurrentCulture));
            }
        }

        public async Task<bool> SetPreferredAndCurrentCulture(NIRS_brineLix_App.Models.Culture.Culture culture)
        {
            try
            {
                // Persistence runs first, so if it throws, none of the in-memory cultures change.
                // A failure in a later step leaves the earlier assignments in place and still
                // returns false.
                await _cultureRepository.SetPreferredCulture(culture);
                _cultureService.CurrentAppCulture = culture;
                _userManager.CurrentUser.UserCulture = culture;
                _apiService.Culture = culture;
                // Both template refreshes are requested, so display and predefined metadata
                // templates are fetched again after the culture switch.
                var dataLoadingOptions = new UseCaseDataLoadingOptions
                {
                    ShouldRefreshDisplayTemplates = true,
                    ShouldRefreshPredefinedMetadataTemplates = true
                };
                _useCaseManager.LoadCompatibleUseCases(dataLoadingOptions);
                return true;
            }
            catch (System.Exception exception)
            {
                await _exceptionHelper.LogExceptionAndShowDialog(exception, nameof(SetPreferredAndCurrentCulture));
                return false;
            }
        }
    }
}
