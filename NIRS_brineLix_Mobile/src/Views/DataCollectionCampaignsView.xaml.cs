/*
 * Code-behind for a Xamarin.Forms view whose layout comes from its paired XAML.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace NIRS_brineLix_Mobile.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class DataCollectionCampaignsView
    {
		public DataCollectionCampaignsView()
        {
            // Builds the XAML-declared controls, so named elements exist only after this call.
            InitializeComponent();
        }
    }
}
