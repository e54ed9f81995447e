/*
 * Code-behind for a compiled XAML page derived from AppBarContentPage, whose constructor only
 * loads the markup layout.
 */
using NIRS_brineLix_Mobile.Pages;
using NIRS_brineLix_Mobile.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace NIRS_brineLix_Mobile.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class DataCollectionSamplesView : AppBarContentPage
    {
        public DataCollectionSamplesView()
        {
            // Builds the controls declared in the paired XAML; named elements stay null until this
            // runs.
            InitializeComponent();
        }
    }
}
