/*
 * Defines a reusable sample-identifier input view whose bindable properties carry the mandatory
 * flag, the validatable identifier, a scan command and whether the error message is shown. The
 * error message stays hidden until the user first edits or leaves the entry. After that, an event
 * handler turns it on and stops listening.
 */
using System.Windows.Input;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using NIRS_brineLix_Mobile.Models.Validation;

namespace NIRS_brineLix_Mobile.Templates.ContentViews
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MetadataSampleInput : ContentView
    {
        /// <summary>
        /// Read-only key, so only this class's private setter can change the value and outside
        /// bindings cannot. The default of false keeps the message hidden until the first
        /// interaction.
        /// </summary>
        private static readonly BindablePropertyKey IsErrorMessageVisiblePropertyKey = BindableProperty.CreateReadOnly(nameof(IsErrorMessageVisible), typeof(bool), typeof(MetadataSampleInput), false);

        public static readonly BindableProperty IsErrorMessageVisibleProperty = IsErrorMessageVisiblePropertyKey.BindableProperty;

        public static readonly BindableProperty IsMandatoryProperty = BindableProperty.Create(nameof(IsMandatory), typeof(bool), typeof(MetadataSampleInput), false);

        /// <summary>
        /// TwoWay, so an identifier object replaced here flows back to the binding source. The
        /// default is null.
        /// </summary>
        public static readonly BindableProperty SampleIdentifierProperty = BindableProperty.Create(nameof(SampleIdentifier), typeof(IValidatableObject<string>), typeof(MetadataSampleInput), null, BindingMode.TwoWay);

        public static readonly BindableProperty ScanCodeCommandProperty = BindableProperty.Create(nameof(ScanCodeCommand), typeof(ICommand), typeof(MetadataSampleInput));

        public MetadataSampleInput()
        {
            InitializeComponent();
        }

        public bool IsErrorMessageVisible
        {
            get => (bool)GetValue(IsErrorMessageVisibleProperty);
            private set => SetValue(IsErrorMessageVisiblePropertyKey, value);
        }

        public bool IsMandatory
        {
            get => (bool)GetValue(IsMandatoryProperty);
            set => SetValue(IsMandatoryProperty, value);
        }

        public IValidatableObject<string> SampleIdentifier
        {
            get => (IValidatableObject<string>)GetValue(SampleIdentifierProperty);
            set => SetValue(SampleIdentifierProperty, value);
        }

        public ICommand ScanCodeCommand
        {
            get => (ICommand)GetValue(ScanCodeCommandProperty);
            set => SetValue(ScanCodeCommandProperty, value);
        }

        /// <summary>
        /// Handles both a text change and a focus loss. It unsubscribes from both events first, so
        /// the flag is set at most once per entry. Nothing in this class resets it to false
        /// afterwards.
        /// </summary>
        void Entry_TextChangedOrUnfocused(object sender, System.EventArgs e)
        {
            var entry = (Entry)sender;

            entry.TextChanged -= Entry_TextChangedOrUnfocused;
            entry.Unfocused -= Entry_TextChangedOrUnfocused;

            IsErrorMessageVisible = true;
        }
    }
}
