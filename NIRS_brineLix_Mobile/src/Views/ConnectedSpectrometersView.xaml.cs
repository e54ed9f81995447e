/*
 * Code-behind for a XAML page derived from AppBarContentPage, whose only logic builds the page
 * from its compiled markup.
 */
using NIRS_brineLix_Mobile.Pages;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace NIRS_brineLix_Mobile.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ConnectedSpectrometersView : AppBarContentPage
    {
        #region Constructors

        public ConnectedSpectrometersView()
        {
            // Loads the compiled XAML layout; without this call the page shows none of its markup.
            InitializeComponent();
        }

        #endregion
    }
}
