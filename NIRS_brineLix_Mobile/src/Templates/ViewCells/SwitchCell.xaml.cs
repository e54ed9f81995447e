/*
 * A list cell that shows a title, detail text and a switch, with each value exposed as a bindable
 * property that its XAML layout can bind to. Each CLR property only reads and writes its backing
 * BindableProperty.
 */
using System.Diagnostics.CodeAnalysis;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace NIRS_brineLix_Mobile.Templates.ViewCells
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SwitchCell : ViewCell
    {
        /// <summary>
        /// Title and detail keep the default binding mode and start as null.
        /// </summary>
        public static readonly BindableProperty TitleProperty = BindableProperty.Create(nameof(Title), typeof(string), typeof(SwitchCell));
        public static readonly BindableProperty DetailProperty = BindableProperty.Create(nameof(Detail), typeof(string), typeof(SwitchCell));
        /// <summary>
        /// Starts as false and binds two-way by default, so flipping the switch writes back to the
        /// bound source.
        /// </summary>
        public static readonly BindableProperty IsToggledProperty = BindableProperty.Create(nameof(IsToggled), typeof(bool), typeof(SwitchCell), default(bool), BindingMode.TwoWay);
        [SuppressMessage("Security", "CA2237:Mark ISerializable types with serializable", Justification = "ViewCell inherits Xamarin.Forms.Element which is not marked serializeble. So let's avoid injecting it here.")]
        public string Detail
        {
            get => (string)GetValue(DetailProperty);
            set => SetValue(DetailProperty, value);
        }

        public bool IsToggled
        {
            get => (bool)GetValue(IsToggledProperty);
            set => SetValue(IsToggledProperty, value);
        }
        public string Title
        {
            get => (string)GetValue(TitleProperty);
            set => SetValue(TitleProperty, value);
        }

        public SwitchCell()
        {
            // Builds the compiled XAML layout, which creates the cell's controls.
            InitializeComponent();
        }
    }
}
