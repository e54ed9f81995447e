using Xamarin.Forms;

namespace NIRS_brineLix_Mobile.Pages
{
    /// <summary>
    /// The navigation page that holds the app's pages (they hide its bar and draw their own).
    /// </summary>
    public class CustomNavigationPage : NavigationPage
    {
        public CustomNavigationPage(Page root) : base(root)
        {
        }
    }
}
