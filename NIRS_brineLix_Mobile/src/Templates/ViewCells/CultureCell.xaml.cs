/*
 * A list cell whose views are declared in XAML and compiled at build time.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace NIRS_brineLix_Mobile.Templates.ViewCells
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CultureCell : ViewCell
    {
        public CultureCell()
        {
            // Named XAML elements exist only after this call.
            InitializeComponent();
        }
    }
}
