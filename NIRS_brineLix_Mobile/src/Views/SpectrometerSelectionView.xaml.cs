/*
 * Code-behind for a XAML page compiled at build time, derived from the app's AppBarContentPage
 * base page.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using NIRS_brineLix_App.Localization;

namespace NIRS_brineLix_Mobile.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SpectrometerSelectionView:Pages.AppBarContentPage
    {
        public SpectrometerSelectionView()
        {
            // Builds the controls declared in XAML; named elements are null until this runs.
            InitializeComponent();
        }
    }
}
