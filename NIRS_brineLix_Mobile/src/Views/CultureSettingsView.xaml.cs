/*
 * Code-behind for a compiled XAML page, derived from AppBarContentPage, that only loads its
 * markup.
 */
using NIRS_brineLix_Mobile.Pages;
using Xamarin.Forms.Xaml;

namespace NIRS_brineLix_Mobile.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CultureSettingsView : AppBarContentPage
    {
        public CultureSettingsView()
        {
            // Builds the XAML-declared controls; named elements are null before this call.
            InitializeComponent();
        }
    }
}
