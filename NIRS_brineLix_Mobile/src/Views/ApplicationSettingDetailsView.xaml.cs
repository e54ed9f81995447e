/*
 * Code-behind for a XAML-compiled Xamarin.Forms view whose constructor only loads its markup.
 */
using NIRS_brineLix_Mobile.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace NIRS_brineLix_Mobile.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ApplicationSettingDetailsView
    {
        public ApplicationSettingDetailsView()
        {
            // Builds the XAML-declared controls; skipping it leaves the view empty.
            InitializeComponent();
        }
    }
}
