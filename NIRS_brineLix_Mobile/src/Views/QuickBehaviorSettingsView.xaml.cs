/*
 * Code-behind for a XAML-defined page that derives from AppBarContentPage and only loads its
 * markup.
 */
using NIRS_brineLix_Mobile.Pages;
using Xamarin.Forms.Xaml;

namespace NIRS_brineLix_Mobile.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class QuickBehaviorSettingsView : AppBarContentPage
    {
        public QuickBehaviorSettingsView()
        {
            // Builds the elements declared in the compiled XAML; it must run before they are used.
            InitializeComponent();
        }
    }
}
