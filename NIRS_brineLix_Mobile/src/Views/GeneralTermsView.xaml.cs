/*
 * Code-behind for a page based on Pages.AppBarContentPage, whose content comes only from its
 * compiled XAML.
 */
using NIRS_brineLix_Mobile.Templates.ContentViews;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace NIRS_brineLix_Mobile.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class GeneralTermsView : Pages.AppBarContentPage
    {
        public GeneralTermsView()
        {
            // Creates the elements declared in the XAML; named elements stay null until this call
            // runs.
            InitializeComponent();
        }
	}
}
