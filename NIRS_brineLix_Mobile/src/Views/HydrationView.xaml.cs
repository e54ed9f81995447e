using NIRS_brineLix_Mobile.Pages;
using NIRS_brineLix_Mobile.ViewModels;
using Xamarin.Forms.Xaml;

namespace NIRS_brineLix_Mobile.Views
{
    /// <summary>
    /// Hydration view
    /// </summary>
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class HydrationView : CustomContentPage
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="HydrationView"/> class.
        /// </summary>
        public HydrationView()
        {
            // Builds the XAML layout; its compiled bindings expect a HydrationViewModel as the
            // BindingContext.
            InitializeComponent();
        }
    }
}
