/*
 * Compiled XAML page built on AppBarContentPage whose code-behind only loads its markup.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using NIRS_brineLix_App.Localization;

namespace NIRS_brineLix_Mobile.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AboutView : Pages.AppBarContentPage
    {
        public AboutView()
        {
            // Builds the XAML-declared elements; they stay unset until this runs.
            InitializeComponent();
        }
    }
}
