/*
 * Navigation driven by view models, where pages are chosen by a ViewModelBase type T with optional
 * navigation data. The allowSame flag on PushAsync, together with CanPop, Remove and
 * RemovePrevious, gives finer control over the stack.
 */
using System.Threading.Tasks;
using NIRS_brineLix_Mobile.ViewModels.Base;

namespace NIRS_brineLix_Mobile.Services.Navigation
{
    public interface IInternalNavigationService
    {
        Task SetPage<T>(object navigationData = null)
            where T : ViewModelBase;

        Task PushAsync<T>(object navigationData = null, bool allowSame = false)
            where T : ViewModelBase;

        Task PopAsync();

        Task PopToRootAsync();

        bool CanPop();

        Task Remove<T>(T viewModel)
            where T : ViewModelBase;

        Task RemovePrevious();
    }
}
