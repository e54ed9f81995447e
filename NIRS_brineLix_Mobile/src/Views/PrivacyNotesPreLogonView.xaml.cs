/*
 * Code-behind for a page built on CustomContentPage, whose content comes entirely from its
 * compiled XAML.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using NIRS_brineLix_Mobile.Pages;

namespace NIRS_brineLix_Mobile.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PrivacyNotesPreLogonView : CustomContentPage
    {
        public PrivacyNotesPreLogonView()
        {
            InitializeComponent();
        }
    }
}
