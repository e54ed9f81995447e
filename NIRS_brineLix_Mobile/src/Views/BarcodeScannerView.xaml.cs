/*
 * Code-behind for a compiled-XAML page on the custom page base; it only loads its markup.
 */
using NIRS_brineLix_App;
using NIRS_brineLix_Mobile.Controls;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace NIRS_brineLix_Mobile.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class BarcodeScannerView : Pages.CustomContentPage
    {
        public BarcodeScannerView()
        {
            // Builds the XAML-declared elements; named elements stay null until this runs.
            InitializeComponent();
        }
    }
}
