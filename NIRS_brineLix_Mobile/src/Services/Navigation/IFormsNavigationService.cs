/*
 * Wraps Xamarin.Forms page navigation behind an interface: the main page and its INavigation, the
 * navigation stack and views of it such as the current, previous and root pages, and asynchronous
 * push, pop, pop-to-root and remove operations.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace NIRS_brineLix_Mobile.Services.Navigation
{
    using Page = Xamarin.Forms.Page;

    public interface IFormsNavigationService
    {
        Page MainPage { get; set; }

        bool MainPageIsNavigationPage { get; }

        INavigation Navigation { get; }

        IReadOnlyList<Page> NavigationStack { get; }

        int NavigationStackCount { get; }

        bool CanNavigateBack { get; }

        Page CurrentPage { get; }

        Page PreviousPage { get; }

        Page RootPage { get; }

        Task PushAsync(Page page);

        Task PopAsync();

        Task PopToRootAsync();

        Task RemovePage(Page page);
    }
}
