/*
 * Code-behind for a page derived from AppBarContentPage whose layout comes from XAML compiled at
 * build time.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace NIRS_brineLix_Mobile.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class DataCollectionSettingsView : Pages.AppBarContentPage
    {
        public DataCollectionSettingsView()
        {
            // Builds the XAML-defined content; named elements from the XAML are null until this
            // runs.
            InitializeComponent();
        }
    }
}
