/*
 * A content view that loads its XAML layout on construction and exposes a one-way bindable UseCase
 * value.
 */
using NIRS_brineLix_App.Localization;
using NIRS_brineLix_App.Models.UseCase;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace NIRS_brineLix_Mobile.Templates.ContentViews
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class UseCaseIcon : ContentView
    {
        /// <summary>
        /// Defaults to null, and one-way mode never writes changes back to the bound source.
        /// </summary>
        public static readonly BindableProperty UseCaseProperty = BindableProperty.Create(nameof(UseCase), typeof(UseCase), typeof(UseCaseIcon), default, BindingMode.OneWay);

        public UseCase UseCase
        {
            get { return (UseCase)GetValue(UseCaseProperty); }
            set { SetValue(UseCaseProperty, value); }
        }

        public UseCaseIcon()
        {
            InitializeComponent();
        }
    }
}
