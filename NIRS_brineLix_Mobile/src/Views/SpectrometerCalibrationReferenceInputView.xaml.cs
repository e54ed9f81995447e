/*
 * Code-behind for a compiled XAML page on the app-bar page base; it only loads its markup.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace NIRS_brineLix_Mobile.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SpectrometerCalibrationReferenceInputView : Pages.AppBarContentPage
    {
        public SpectrometerCalibrationReferenceInputView()
        {
            // Builds the controls declared in XAML, which are unset until this runs.
            InitializeComponent();
        }
    }
}
