/*
 * Code-behind for a compiled XAML page based on AppBarContentPage, whose constructor just loads
 * its markup.
 */
using NIRS_brineLix_Mobile.Pages;
using SkiaSharp;
using SkiaSharp.Views.Forms;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Xaml;

namespace NIRS_brineLix_Mobile.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ContactView : AppBarContentPage
    {
        public ContactView()
        {
            // Named XAML elements stay null until this call builds them.
            InitializeComponent ();
        }
    }
}
