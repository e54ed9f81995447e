/*
 * Code-behind for a page derived from AppBarContentPage, with its XAML compiled at build time.
 */
using Xamarin.Forms.Xaml;
using NIRS_brineLix_Mobile.Pages;

namespace NIRS_brineLix_Mobile.Views
{
    [XamlCompilation (XamlCompilationOptions.Compile)]
    public partial class KnownSpectrometerView : AppBarContentPage
    {
        public KnownSpectrometerView ()
        {
            // Builds the elements declared in XAML; their named fields stay null until this runs.
            InitializeComponent ();
        }
    }
}
