/*
 * Declares five bindable properties (a command and a text for each of two buttons, plus an icon
 * string for the second) so a page or template can set or bind them on this cell. Each wrapper
 * property reads and writes through GetValue and SetValue on its static BindableProperty field.
 * The constructor loads the compiled XAML half of this partial class.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace NIRS_brineLix_Mobile.Templates.ViewCells
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class DoubleButtonCell
    {
        /// <summary>
        /// No default value is given, so an unset command or string reads back as null. Because
        /// propertyChanged is null, a change runs no callback here.
        /// </summary>
        public static readonly BindableProperty CommandButton1Property = BindableProperty.Create(nameof(CommandButton1), typeof(System.Windows.Input.ICommand), typeof(DoubleButtonCell), propertyChanged: null);
        public static readonly BindableProperty TextButton1Property = BindableProperty.Create(nameof(TextButton1), typeof(string), typeof(DoubleButtonCell), propertyChanged: null);
        public static readonly BindableProperty CommandButton2Property = BindableProperty.Create(nameof(CommandButton2), typeof(System.Windows.Input.ICommand), typeof(DoubleButtonCell), propertyChanged: null);
        public static readonly BindableProperty TextButton2Property = BindableProperty.Create(nameof(TextButton2), typeof(string), typeof(DoubleButtonCell), propertyChanged: null);
        /// <summary>
        /// Only the second button has an icon property.
        /// </summary>
        public static readonly BindableProperty Icon2Property = BindableProperty.Create(nameof(Icon2), typeof(string), typeof(DoubleButtonCell), propertyChanged: null);
        public System.Windows.Input.ICommand CommandButton1
        {
            get => (System.Windows.Input.ICommand)GetValue(CommandButton1Property);
            set => SetValue(CommandButton1Property, value);
        }
        public string TextButton1
        {
            get => (string)GetValue(TextButton1Property);
            set => SetValue(TextButton1Property, value);
        }
        public System.Windows.Input.ICommand CommandButton2
        {
            get => (System.Windows.Input.ICommand)GetValue(CommandButton2Property);
            set => SetValue(CommandButton2Property, value);
        }
        public string TextButton2
        {
            get => (string)GetValue(TextButton2Property);
            set => SetValue(TextButton2Property, value);
        }
        public string Icon2
        {
            get => (string)GetValue(Icon2Property);
            set => SetValue(Icon2Property, value);
        }
        public DoubleButtonCell()
        {
            // Builds the controls declared in the XAML, which must happen before they are used.
            InitializeComponent();
        }
    }
}
