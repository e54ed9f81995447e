using System.Diagnostics.CodeAnalysis;
using System.Threading.Tasks;
using NIRS_brineLix_Mobile.ViewModels;
using NIRS_brineLix_Mobile.ViewModels.Base;

namespace NIRS_brineLix_Mobile.Services.Navigation
{
    /// <summary>
    /// Public navigation entry points. The Initialization, Consent banner, Logon, Onboarding, Home
    /// and health dashboard flows replace the whole stack through SetPage. Every other view model
    /// is pushed.
    /// </summary>
    public class NavigationService : INavigationService
    {
        private readonly IInternalNavigationService _navigationService;

        public NavigationService(
            IInternalNavigationService navigationService)
        {
            _navigationService = navigationService;
        }

        /// <summary>
        /// The initial executed lifecycle of the app
        /// </summary>
        public Task NavigateToInitialization(object navigationData = null)
            => _navigationService.SetPage<InitializationViewModel>(navigationData);

        /// <summary>
        /// Navigate to the health dashboard.
        /// </summary>
        public Task NavigateToHeahlthApp() =>  _navigationService.SetPage<HealthDashboardViewModel>(null);

        /// <summary>
        /// Navigate to the Consent banner
        /// </summary>
        public Task NavigateToConsentBanner(object navigationData = null)
                => _navigationService.SetPage<ConsentBannerViewModel>(navigationData);

        /// <summary>
        /// Call this method after <see cref="INavigationService.NavigateToConsentBanner"/>.
        /// </summary>
        public Task NavigateToLogon(object navigationData = null)
            => _navigationService.SetPage<LogonViewModel>(navigationData);

        /// <summary>
        /// Call this method after <see cref="INavigationService.NavigateToLogon(object)"/> resp. <see cref="INavigationService.NavigateToConsentBanner(object)"/>.
        /// </summary>
        public Task NavigateToOnboarding(object navigationData = null)
            => _navigationService.SetPage<OnboardingViewModel>(navigationData);

        /// <summary>
        /// Call this method after <see cref="INavigationService.NavigateToOnboarding(object)"/>.
        /// </summary>
        public Task NavigateToHome(object navigationData = null)
            => _navigationService.SetPage<HomeViewModel>(navigationData);

        /// <summary>
        /// Pushes the page of the given view model.
        /// </summary>
        public Task NavigateTo<T>(object navigationData = null)
            where T : ViewModelBase
        {
            // Logon and Home must only become the root through their own SetPage methods, so
            // pushing them throws an exception.
            if (typeof(T) == typeof(LogonViewModel) || typeof(T) == typeof(HomeViewModel))
                throw new System.ArgumentException(message: $"Parameter {nameof(T)} must not be of type {typeof(LogonViewModel)} or {typeof(HomeViewModel)}", paramName: nameof(T));

            return _navigationService.PushAsync<T>(navigationData);
        }

        public async Task NavigateAndForget<T>(object navigationData = null)
            where T : ViewModelBase
        {
            // allowSame lets a page of the same type replace itself. Removing the previous page
            // afterwards keeps the stack depth unchanged. RemovePrevious does nothing when the
            // previous page is the root.
            await _navigationService.PushAsync<T>(navigationData, allowSame: true);
            await _navigationService.RemovePrevious();
        }

        public bool CanNavigateBack() => _navigationService.CanPop();

        /// <summary>
        /// Pops back.
        /// </summary>
        public Task NavigateBack() => _navigationService.PopAsync();

        /// <summary>
        /// The root page stays and is resumed, and every page above it is terminated.
        /// </summary>
        public Task NavigateBackToHome() => _navigationService.PopToRootAsync();
    }
}
