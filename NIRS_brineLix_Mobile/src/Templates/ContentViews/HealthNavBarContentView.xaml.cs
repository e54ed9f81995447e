/*
 * Navigation-bar view built from compiled XAML that exposes two command slots and one visibility
 * flag as bindable properties, so a host page can bind them. Each CLR property only forwards to
 * GetValue or SetValue on its static BindableProperty, so bindings and direct sets share one
 * stored value.
 */
using System.Windows.Input;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace NIRS_brineLix_Mobile.Templates.ContentViews
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class HealthNavBarContentView : ContentView
    {
        public HealthNavBarContentView()
        {
            // Builds the view tree from the XAML partial; it must run before any element defined
            // there is touched.
            InitializeComponent();
        }

        public ICommand StartMeasurementCommand
        {
            get => (ICommand)GetValue(StartMeasurementCommandProperty);
            set => SetValue(StartMeasurementCommandProperty, value);
        }

        /// <summary>
        /// Defaults to null, so the property holds no command until one is bound or set; TwoWay is
        /// the default binding mode.
        /// </summary>
        public static readonly BindableProperty StartMeasurementCommandProperty =
            BindableProperty.Create(nameof(StartMeasurementCommand), typeof(ICommand), typeof(HealthNavBarContentView), null,
                BindingMode.TwoWay);

        public ICommand NavigateHomeCommand
        {
            get => (ICommand)GetValue(NavigateHomeCommandProperty);
            set => SetValue(NavigateHomeCommandProperty, value);
        }

        public static readonly BindableProperty NavigateHomeCommandProperty =
            BindableProperty.Create(nameof(NavigateHomeCommand),
                typeof(ICommand),
                typeof(HealthNavBarContentView), null,
                BindingMode.TwoWay);
        public bool IsMeasurementVisible
        {
            get => (bool)GetValue(IsMeasurementVisibleProperty);
            set => SetValue(IsMeasurementVisibleProperty, value);
        }

        /// <summary>
        /// Unlike the commands, this defaults to true, so it reads true until a binding or setter
        /// supplies false.
        /// </summary>
        public static readonly BindableProperty IsMeasurementVisibleProperty =
            BindableProperty.Create(nameof(IsMeasurementVisible), typeof(bool), typeof(HealthNavBarContentView), true, BindingMode.TwoWay);
    }
}
