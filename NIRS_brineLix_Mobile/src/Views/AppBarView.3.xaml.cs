/*
 * Code-behind for an app bar view. Once its XAML content is loaded, it applies shared padding and
 * a shared background color constant so the bar matches the common styling.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using NIRS_brineLix_App;

using NIRS_brineLix_App.UX;



using SkiaSharp;
using SkiaSharp.Views.Forms;

namespace NIRS_brineLix_Mobile.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AppBarView : ContentView
    {
        private static readonly char[] s_separators = new char[] { '{', '}' };

        /// <summary>
        /// This view's parent view.
        /// </summary>
        /// <value>The parent view.</value>
        public ContentView ParentView { get; set; }


        public AppBarView()
        {
            InitializeComponent();

            // This runs after InitializeComponent, which creates connectionIcon from the XAML;
            // moving these lines earlier would touch a field that is not yet set.
            base.Padding = CommonConstants.APP_BAR_PADDING;
            connectionIcon.BackgroundColor = CommonConstants.APP_BAR_BACKGROUND_COLOR;

        }



    }
}
