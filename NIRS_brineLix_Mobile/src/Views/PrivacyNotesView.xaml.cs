/*
 * Same pattern on AppBarContentPage: the constructor only loads the compiled XAML that defines the
 * page.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using NIRS_brineLix_Mobile.Pages;

namespace NIRS_brineLix_Mobile.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PrivacyNotesView : AppBarContentPage
    {
        public PrivacyNotesView()
        {
            InitializeComponent();
        }
    }
}
