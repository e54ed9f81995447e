/*
 * Moves between pages through the forms navigation service and drives the view model lifecycle
 * around each move. Each operation runs OnPause, Terminate, Initialize and OnResume on the
 * affected view models before the stack changes, while the old current, previous and root pages
 * can still be read. Pushes and page replacements then await InitializeAsync once the new page is
 * in place. SetPage replaces the whole main page, PushAsync adds one page, the pop methods remove
 * pages from the top and Remove drops one page from the middle of the stack.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using NIRS_brineLix_Mobile.Extensions;
using NIRS_brineLix_Mobile.Pages;
using NIRS_brineLix_Mobile.Services.Page;
using NIRS_brineLix_Mobile.ViewModels;
using NIRS_brineLix_Mobile.ViewModels.Base;
using Xamarin.Forms;

namespace NIRS_brineLix_Mobile.Services.Navigation
{
    public class InternalNavigationService : IInternalNavigationService
    {
        private readonly IFormsNavigationService _navigationService;
        private readonly IPageService _pageService;
        public InternalNavigationService(
            IFormsNavigationService navigationService,
            IPageService pageService)
        {
            _navigationService = navigationService;
            _pageService = pageService;
        }

        public Task SetPage<T>(object navigationData)
            where T : ViewModelBase
        {
            Xamarin.Forms.Page currentPage = _navigationService.CurrentPage;
            Xamarin.Forms.Page newPage = _pageService.CreatePageFor<T>();
            ExecuteViewModelLifecycleMethods();
            // Replacing MainPage discards the old stack, which is why its view models were
            // terminated first; the new page becomes the root of the new navigation page.
            _navigationService.MainPage = new CustomNavigationPage(newPage);
            return InitializeViewModelAsync(newPage, navigationData);

            void ExecuteViewModelLifecycleMethods()
            {
                currentPage?.GetBindingContextAs<ViewModelBase>()?.OnPause();

                // If the main page is a navigation page, every page on its stack, the current one
                // included, is terminated, top first; otherwise only the current page is.
                if (_navigationService.MainPageIsNavigationPage)
                {
                    // Go backwards to be sensitive for any page-relevant finalization actions
                    // (used PageParameters should be removed e.g.).
                    foreach (Xamarin.Forms.Page page in _navigationService.NavigationStack.Reverse())
                    {
                        page?.GetBindingContextAs<ViewModelBase>()?.Terminate();
                    }
                }
                else
                {
                    currentPage?.GetBindingContextAs<ViewModelBase>()?.Terminate();
                }

                // Initialize runs synchronously with the navigation data before OnResume, while
                // InitializeAsync waits until the new main page is set.
                newPage?.GetBindingContextAs<ViewModelBase>()?.Initialize(navigationData);
                newPage?.GetBindingContextAs<ViewModelBase>()?.OnResume();
            }
        }

        public async Task PushAsync<T>(object navigationData = null, bool allowSame = false)
            where T : ViewModelBase
        {
            // Example: pushing the type already on top with allowSame false returns here with no
            // lifecycle calls and no new page; with allowSame true a second page of that type is
            // pushed.
            if (IsNavigationRequired<T>(allowSame, out Xamarin.Forms.Page currentPage, out Xamarin.Forms.Page newPage) == false)
                return;

            ExecuteViewModelLifecycleMethods();

            await _navigationService.PushAsync(newPage);
            await InitializeViewModelAsync(newPage, navigationData);

            void ExecuteViewModelLifecycleMethods()
            {
                currentPage?.GetBindingContextAs<ViewModelBase>()?.OnPause();
                newPage?.GetBindingContextAs<ViewModelBase>()?.Initialize(navigationData);
                newPage?.GetBindingContextAs<ViewModelBase>()?.OnResume();
            }
        }

        /// <summary>
        /// Compares T with the binding context type of the current page, and creates the new page
        /// only when navigation goes ahead.
        /// </summary>
        private bool IsNavigationRequired<T>(bool allowSame, out Xamarin.Forms.Page currentPage, out Xamarin.Forms.Page newPage)
            where T : ViewModelBase
        {
            currentPage = _navigationService.CurrentPage;
            if (typeof(T) == currentPage?.GetTypeOfBindingContext() && allowSame == false)
            {
                newPage = null;
                return false;
            }

            newPage = _pageService.CreatePageFor<T>();
            return true;
        }

        private static Task InitializeViewModelAsync(Xamarin.Forms.Page page, object navigationData)
            => page?.GetBindingContextAs<ViewModelBase>()?.InitializeAsync(navigationData);

        public Task PopAsync()
        {
            ExecuteViewModelLifecycleMethods();
            return _navigationService.PopAsync();

            void ExecuteViewModelLifecycleMethods()
            {
                // Runs before PopAsync, so CurrentPage is still the page being removed and
                // PreviousPage is the one that will be shown.
                _navigationService.CurrentPage?.GetBindingContextAs<ViewModelBase>()?.OnPause();
                _navigationService.CurrentPage?.GetBindingContextAs<ViewModelBase>()?.Terminate();
                _navigationService.PreviousPage?.GetBindingContextAs<ViewModelBase>()?.OnResume();
            }
        }

        public Task PopToRootAsync()
        {
            ExecuteViewModelLifecycleMethods();
            return _navigationService.PopToRootAsync();

            void ExecuteViewModelLifecycleMethods()
            {
                _navigationService.CurrentPage?.GetBindingContextAs<ViewModelBase>()?.OnPause();

                // Go backwards to be sensitive for any page-relevant finalization actions
                // (used PageParameters should be removed e.g.).
                foreach (Xamarin.Forms.Page page in _navigationService.NavigationStack.Skip(1).Reverse())
                {
                    page?.GetBindingContextAs<ViewModelBase>()?.Terminate();
                }

                _navigationService.RootPage?.GetBindingContextAs<ViewModelBase>()?.OnResume();
            }
        }

        public bool CanPop()
            => _navigationService.CanNavigateBack;

        public Task Remove<T>(T viewModel)
            where T : ViewModelBase
        {
            // search the first matching page and remove
            Xamarin.Forms.Page page = _navigationService.NavigationStack.FirstOrDefault(p => p.BindingContext == viewModel);

            // Neither the current page nor the root page is removed, and a page no longer on the stack is ignored,
            // so a double removal has no effect.
            if (page is null || page == _navigationService.CurrentPage || page == _navigationService.RootPage)
                return Task.CompletedTask;

            // The view model is paused and terminated before its page leaves the stack, even
            // though it is not the visible page.
            viewModel?.OnPause();
            viewModel?.Terminate();
            return _navigationService.RemovePage(page);
        }

        public Task RemovePrevious()
        {
            // Example: with only the root and current page on the stack, the previous page is the
            // root, which Remove refuses, so nothing happens; a page whose binding context is not
            // a view model is also skipped.
            var viewModel = _navigationService.PreviousPage?.BindingContext as ViewModelBase;
            return viewModel is null ? Task.CompletedTask : Remove(viewModel);
        }
    }
}
