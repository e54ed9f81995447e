/*
 * Provides a reusable page header whose title, title color, back-button command and extra command
 * collection are set through bindable properties. The commands are not visual children, so the
 * header pushes its own BindingContext into each of them as an inherited context. It does this
 * both when a new collection is assigned and whenever the header's context changes, so bindings
 * declared on the commands resolve against the same object as the header. Setting the back-button
 * command also toggles the navigation button's visibility.
 */
using System;
using System.Windows.Input;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace NIRS_brineLix_Mobile.Templates.ContentViews
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class Header : ContentView
    {
        /// <summary>
        /// Changes run OnCommandsPropertyChanged, which hands the header's current BindingContext
        /// to the new collection; a null collection is ignored.
        /// </summary>
        public static readonly BindableProperty CommandsProperty = BindableProperty.Create(nameof(Commands), typeof(HeaderCommandCollection), typeof(Header), null, BindingMode.OneWay, default, new BindableProperty.BindingPropertyChangedDelegate(OnCommandsPropertyChanged));

        /// <summary>
        /// Changes drive navigationButton visibility: any non-null command shows it, and null hides
        /// it.
        /// </summary>
        public static readonly BindableProperty BackButtonCommandProperty = BindableProperty.Create(nameof(BackButtonCommand), typeof(ICommand), typeof(Header), null, BindingMode.OneWay, default, new BindableProperty.BindingPropertyChangedDelegate(OnNavigationCommandPropertyChanged));

        public static readonly BindableProperty TitleProperty = BindableProperty.Create(nameof(Title), typeof(string), typeof(Header), null, BindingMode.OneWay);

        public static readonly BindableProperty TitleColorProperty = BindableProperty.Create(nameof(TitleColor), typeof(Color), typeof(Header), null, BindingMode.OneWay);

        static void OnCommandsPropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var newCol = newValue as HeaderCommandCollection;
            if (newCol != null)
            {
                var bindingContext = ((Header)bindable).BindingContext;
                UpdateInheritedBindingContext(newCol, bindingContext);
            }
        }

        /// <summary>
        /// Uses SetInheritedBindingContext rather than assigning BindingContext, so a context set
        /// directly on a command is not overridden.
        /// </summary>
        static void UpdateInheritedBindingContext(HeaderCommandCollection commands, object bindingContext)
            => commands.ForEach(command => BindableObject.SetInheritedBindingContext(command, bindingContext));

        static void OnNavigationCommandPropertyChanged(BindableObject bindable, object oldValue, object newValue)
            => ((Header)bindable).navigationButton.IsVisible = newValue != null;

        public Header()
        {
            InitializeComponent();

            // Subscribing here covers contexts assigned after Commands, while the property-changed
            // path covers the reverse order.
            BindingContextChanged += Header_BindingContextChanged;
        }

        void Header_BindingContextChanged(object sender, EventArgs e)
        {
            var commands = Commands;
            if (commands != null)
            {
                var bindingContext = BindingContext;
                UpdateInheritedBindingContext(commands, bindingContext);
            }
        }

        public HeaderCommandCollection Commands
        {
            get { return (HeaderCommandCollection)GetValue(CommandsProperty); }
            set { SetValue(CommandsProperty, value); }
        }

        public ICommand BackButtonCommand
        {
            get { return (ICommand)GetValue(BackButtonCommandProperty); }
            set { SetValue(BackButtonCommandProperty, value); }
        }

        public string Title
        {
            get { return (string)GetValue(TitleProperty); }
            set { SetValue(TitleProperty, value); }
        }

        public Color TitleColor
        {
            get { return (Color)GetValue(TitleColorProperty); }
            set { SetValue(TitleColorProperty, value); }
        }
    }
}
