#pragma warning disable 1591

namespace NIRS_brineLix_Mobile.Templates.ViewCells {
    
    
    [global::Xamarin.Forms.Xaml.XamlCompilationAttribute(global::Xamarin.Forms.Xaml.XamlCompilationOptions.Compile)]
    public partial class ConnectedSpectrometerCell : global::Xamarin.Forms.ViewCell {
        
        public static readonly global::Xamarin.Forms.BindableProperty ActiveSpectrometerProperty =
            global::Xamarin.Forms.BindableProperty.Create("ActiveSpectrometer", typeof(global::NIRS_brineLix_App.Models.Spectrometer.ConnectedSpectrometer), typeof(global::NIRS_brineLix_Mobile.Templates.ViewCells.ConnectedSpectrometerCell), default(global::NIRS_brineLix_App.Models.Spectrometer.ConnectedSpectrometer), global::Xamarin.Forms.BindingMode.OneWay, propertyChanged: OnActiveSpectrometerPropertyChanged);
        
        public static readonly global::Xamarin.Forms.BindableProperty CommandProperty =
            global::Xamarin.Forms.BindableProperty.Create("Command", typeof(global::System.Windows.Input.ICommand), typeof(global::NIRS_brineLix_Mobile.Templates.ViewCells.ConnectedSpectrometerCell), default(global::System.Windows.Input.ICommand), global::Xamarin.Forms.BindingMode.OneWay);
        
        public static readonly global::Xamarin.Forms.BindableProperty CommandParameterProperty =
            global::Xamarin.Forms.BindableProperty.Create("CommandParameter", typeof(object), typeof(global::NIRS_brineLix_Mobile.Templates.ViewCells.ConnectedSpectrometerCell), default(object), global::Xamarin.Forms.BindingMode.OneWay);
        
        private static void OnActiveSpectrometerPropertyChanged(global::Xamarin.Forms.BindableObject bindable, object oldValue, object newValue) {
            SetVisibilityOfSelectedLabel(((ConnectedSpectrometerCell)bindable));
        }
        
        private static void SetVisibilityOfSelectedLabel(ConnectedSpectrometerCell connectedSpectrometerCell) {
            global::NIRS_brineLix_App.Models.Spectrometer.ConnectedSpectrometer thisConnectedSpectrometer = connectedSpectrometerCell.BindingContext as global::NIRS_brineLix_App.Models.Spectrometer.ConnectedSpectrometer;
            connectedSpectrometerCell.selectedLabel.IsVisible = thisConnectedSpectrometer == connectedSpectrometerCell.ActiveSpectrometer;
        }
        
        public ConnectedSpectrometerCell() {
            this.InitializeComponent();
            this.BindingContextChanged += ConnectedSpectrometerCell_BindingContextChanged;
            this.Tapped += ConnectedSpectrometerCell_Tapped;
        }
        
        private void ConnectedSpectrometerCell_BindingContextChanged(object sender, System.EventArgs e) {
            SetVisibilityOfSelectedLabel((ConnectedSpectrometerCell)sender);
        }
        
        private void ConnectedSpectrometerCell_Tapped(object sender, System.EventArgs e) {
            if (Command != null && Command.CanExecute(CommandParameter)) {
                Command.Execute(CommandParameter);
            }
        }
        
        public global::NIRS_brineLix_App.Models.Spectrometer.ConnectedSpectrometer ActiveSpectrometer {
            get {
                return ((global::NIRS_brineLix_App.Models.Spectrometer.ConnectedSpectrometer)(this.GetValue(ActiveSpectrometerProperty)));
            }
            set {
                this.SetValue(ActiveSpectrometerProperty, value);
            }
        }
        
        public global::System.Windows.Input.ICommand Command {
            get {
                return ((global::System.Windows.Input.ICommand)(this.GetValue(CommandProperty)));
            }
            set {
                this.SetValue(CommandProperty, value);
            }
        }
        
        public object CommandParameter {
            get {
                return ((object)(this.GetValue(CommandParameterProperty)));
            }
            set {
                this.SetValue(CommandParameterProperty, value);
            }
        }
    }
}
