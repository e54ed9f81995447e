/*
 * A XAML-compiled content view that holds a NirsBundle in a bindable Bundle property, so a page
 * can bind a bundle into it.
 */
namespace NIRS_brineLix_Mobile.Templates.ContentViews {
    
    
    [global::Xamarin.Forms.Xaml.XamlCompilationAttribute(global::Xamarin.Forms.Xaml.XamlCompilationOptions.Compile)]
    public partial class MeasurementShort : global::Xamarin.Forms.ContentView {
        
        public MeasurementShort() {
            // Loads the compiled XAML layout, so named child elements exist only after this call.
            this.InitializeComponent();
        }
        
        /// <summary>
        /// Registered under the name "Bundle" so XAML bindings can find it, with
        /// default(NirsBundle) until a value is set.
        /// </summary>
        public static readonly global::Xamarin.Forms.BindableProperty BundleProperty = global::Xamarin.Forms.BindableProperty.Create("Bundle", typeof(global::NIRS_brineLix_App.Models.Bundle.NirsBundle), typeof(MeasurementShort), default(global::NIRS_brineLix_App.Models.Bundle.NirsBundle));

        /// <summary>
        /// Reads and writes the bindable property store, so code and bindings share one value and
        /// change notification.
        /// </summary>
        public global::NIRS_brineLix_App.Models.Bundle.NirsBundle Bundle
        {
            get
            {
                return ((global::NIRS_brineLix_App.Models.Bundle.NirsBundle)(base.GetValue(MeasurementShort.BundleProperty)));
            }
            set
            {
                base.SetValue(MeasurementShort.BundleProperty, value);
            }
        }
    }
}
