/*
 * Application-level navigation entry points: named destinations such as initialization, consent
 * banner, logon, onboarding and home, plus generic navigation to any ViewModelBase type. Most of
 * them accept optional navigation data. Back navigation comes with a CanNavigateBack check.
 */
using System.Threading.Tasks;
using NIRS_brineLix_Mobile.ViewModels.Base;

namespace NIRS_brineLix_Mobile.Services.Navigation
{
    public interface INavigationService
    {
        Task NavigateToInitialization(object navigationData = null);

        Task NavigateToConsentBanner(object navigationData = null);

        Task NavigateToLogon(object navigationData = null);

        Task NavigateToHeahlthApp();

        Task NavigateToHome(object navigationData = null);

        Task NavigateToOnboarding(object navigationData = null);

        Task NavigateTo<T>(object navigationData = null)
            where T : ViewModelBase;

        Task NavigateAndForget<T>(object navigationData = null)
            where T : ViewModelBase;

        bool CanNavigateBack();

        Task NavigateBack();

        Task NavigateBackToHome();
    }
}
