/*
 * Code-behind for a XAML page derived from AppBarContentPage; its constructor only loads the
 * page's compiled markup.
 */
using NIRS_brineLix_App.Localization;
using NIRS_brineLix_Mobile.Pages;
using NIRS_brineLix_Mobile.Templates.ViewCells;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using static NIRS_brineLix_Mobile.App;

namespace NIRS_brineLix_Mobile.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class KnownSpectrometersView : AppBarContentPage
    {
        public KnownSpectrometersView()
        {
            // Builds the controls declared in XAML; named elements stay null until this runs, so
            // further setup must come after it.
            InitializeComponent();
        }
    }
}
