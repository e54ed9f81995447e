/*
 * Wraps the Xamarin.Forms application's main page and its navigation stack behind one service, so
 * callers can read navigation state and push, pop or remove pages without touching
 * Application.Current directly. Every read goes through the current MainPage at call time, so
 * results follow whatever page is installed. Each navigation action and the MainPage setter are
 * sent to the UI thread.
 */
using Xamarin.Forms;
using System.Threading.Tasks;
using System.Collections.Generic;

namespace NIRS_brineLix_Mobile.Services.Navigation
{
  using Page = Xamarin.Forms.Page;

  public class FormsNavigationService : IFormsNavigationService
  {
    #region IFormsNavigationService

    public Page MainPage
    {
      get => Application.Current.MainPage;
      // The assignment is only queued with BeginInvoke, so a MainPage read right after setting can
      // still return the old page.
      set => Device.BeginInvokeOnMainThread(() => Application.Current.MainPage = value);
    }

    public bool MainPageIsNavigationPage => MainPage is NavigationPage;

    public INavigation Navigation => Application.Current.MainPage.Navigation;

    public IReadOnlyList<Page> NavigationStack => Navigation.NavigationStack;

    public int NavigationStackCount => NavigationStack.Count;

    /// <summary>
    /// The root page alone gives a count of 1, so at least two pages are needed before a pop can
    /// happen.
    /// </summary>
    public bool CanNavigateBack => NavigationStackCount > 1;

    public Page CurrentPage => MainPage is NavigationPage navigationPage ? navigationPage.CurrentPage : MainPage;

    /// <summary>
    /// With three pages stacked, the count is 3 and index 1 is returned, the page just below the
    /// top.
    /// </summary>
    public Page PreviousPage => CanNavigateBack ? NavigationStack[NavigationStackCount - 2] : null;

    public Page RootPage => MainPage is NavigationPage navigationPage ? navigationPage.RootPage : null;

    public Task PushAsync(Page page)
    {
      return Device.InvokeOnMainThreadAsync(() => Navigation.PushAsync(page));
    }

    public Task PopAsync()
    {
      return Device.InvokeOnMainThreadAsync(() => Navigation.PopAsync());
    }

    public Task PopToRootAsync()
    {
      return Device.InvokeOnMainThreadAsync(() => Navigation.PopToRootAsync());
    }

    public Task RemovePage(Page page)
    {
      // RemovePage itself is synchronous, so the returned task finishes once the removal has run
      // on the UI thread.
      return Device.InvokeOnMainThreadAsync(() => Navigation.RemovePage(page));
    }
    #endregion
  }
}
