/*
 * Code-behind for a view whose UI is defined in compiled XAML; the constructor only loads it.
 */
using NIRS_brineLix_App.Localization;
using NIRS_brineLix_App.Models.UseCase;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace NIRS_brineLix_Mobile.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ApplicationSettingsView
    {
        public ApplicationSettingsView()
        {
            // Builds the XAML-declared elements; without this call the view stays empty.
            InitializeComponent();
        }
    }
}
