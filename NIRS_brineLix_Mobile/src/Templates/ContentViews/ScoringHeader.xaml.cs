/*
 * Content view exposing a bindable NirsBundle, so a page can hand this header its bundle through
 * data binding.
 */
using NIRS_brineLix_App.Models.Bundle;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace NIRS_brineLix_Mobile.Templates.ContentViews
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ScoringHeader : ContentView
    {
        /// <summary>
        /// The default is null, and binding runs one way, so source changes reach the view but
        /// nothing is written back.
        /// </summary>
        public static readonly BindableProperty BundleProperty = BindableProperty.Create("Bundle", typeof(NirsBundle), typeof(ScoringHeader), null, BindingMode.OneWay);
        public NirsBundle Bundle { get => (NirsBundle)GetValue(BundleProperty); set => SetValue(BundleProperty, value); }
        public ScoringHeader()
        {
            InitializeComponent();
        }
    }
}
