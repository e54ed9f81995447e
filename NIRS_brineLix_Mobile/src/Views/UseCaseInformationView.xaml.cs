/*
 * Code-behind for a page derived from AppBarContentPage, with its layout compiled from XAML.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace NIRS_brineLix_Mobile.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class UseCaseInformationView : NIRS_brineLix_Mobile.Pages.AppBarContentPage
    {
        public UseCaseInformationView()
        {
            // Builds the XAML-defined content; this must run before any named element is used.
            InitializeComponent();
        }
    }
}
