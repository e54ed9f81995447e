using NIRS_brineLix_Mobile.Pages;
using Xamarin.Forms;

namespace NIRS_brineLix_Mobile.Services.Keyboard
{
    /// <summary>
    /// Hands a key pressed on the device's keyboard to the page on top.
    /// </summary>
    public static class KeyboardService
    {
        public static void SendKey(string key)
        {
            Xamarin.Forms.Page page = Application.Current?.MainPage;
            if (page is NavigationPage navigationPage)
                page = navigationPage.CurrentPage;
            (page as AppBarContentPage)?.OnKeyPressed(key);
        }
    }
}
