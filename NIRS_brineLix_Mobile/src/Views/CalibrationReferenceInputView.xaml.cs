/*
 * Code-behind for a page whose layout is compiled from XAML when constructed.
 */
namespace NIRS_brineLix_Mobile.Views
{
    using Xamarin.Forms.Xaml;

    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CalibrationReferenceInputView : Pages.AppBarContentPage
    {
        public CalibrationReferenceInputView()
        {
            // Builds the controls declared in the XAML; without it the page stays empty.
            InitializeComponent();
        }
    }
}
