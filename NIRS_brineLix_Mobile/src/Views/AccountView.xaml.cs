/*
 * Code-behind for a XAML view that is compiled at build time; construction only loads its markup.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace NIRS_brineLix_Mobile.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AccountView
    {
        #region \ce[Constructors]
        public AccountView()
        {
            // Builds the XAML-declared content, so named elements stay unset until this call
            // returns.
            InitializeComponent();
        }
        #endregion
    }
}
