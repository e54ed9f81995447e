/*
 * Code-behind for a XAML page built on AppBarContentPage; its constructor only loads the compiled
 * markup.
 */
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Xaml;

using NIRS_brineLix_Mobile.Pages;

namespace NIRS_brineLix_Mobile.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class FirmwareUpdateView : AppBarContentPage
    {
        public FirmwareUpdateView()
        {
            // Controls named in the XAML stay null until InitializeComponent runs.
            InitializeComponent();
        }
    }
}
