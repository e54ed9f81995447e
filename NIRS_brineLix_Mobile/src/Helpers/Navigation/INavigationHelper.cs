/*
 * Three parameterless navigation operations, each returning a Task for callers to await.
 */
using System.Threading.Tasks;

namespace NIRS_brineLix_Mobile.Helpers.Navigation
{
    public interface INavigationHelper
    {
        Task NavigateToLogon();

        Task NavigateToHome();
        Task NavigateToConsentBanner();
    }
}
