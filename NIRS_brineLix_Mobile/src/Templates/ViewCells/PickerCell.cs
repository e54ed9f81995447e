using System.Collections;
using System.Windows.Input;
using Xamarin.Forms;

namespace NIRS_brineLix_Mobile.Templates.ViewCells
{
    /// <summary>
    /// A title, a description and a picker; a new selection runs the command.
    /// </summary>
    public class PickerCell : ViewCell
    {
        public static readonly BindableProperty TitleProperty = BindableProperty.Create(nameof(Title), typeof(string), typeof(PickerCell));
        public static readonly BindableProperty DescriptionProperty = BindableProperty.Create(nameof(Description), typeof(string), typeof(PickerCell));
        public static readonly BindableProperty PrefixProperty = BindableProperty.Create(nameof(Prefix), typeof(string), typeof(PickerCell));
        public static readonly BindableProperty ItemsSourceProperty = BindableProperty.Create(nameof(ItemsSource), typeof(IList), typeof(PickerCell));
        public static readonly BindableProperty SelectedItemProperty = BindableProperty.Create(nameof(SelectedItem), typeof(object), typeof(PickerCell), null, BindingMode.TwoWay);
        public static readonly BindableProperty CommandProperty = BindableProperty.Create(nameof(Command), typeof(ICommand), typeof(PickerCell));

        public PickerCell()
        {
            var picker = new Picker();
            picker.SetDynamicResource(VisualElement.StyleProperty, "MetadataPicker");
            picker.SetBinding(Picker.ItemsSourceProperty, new Binding(nameof(ItemsSource), source: this));
            picker.SetBinding(Picker.SelectedItemProperty, new Binding(nameof(SelectedItem), BindingMode.TwoWay, source: this));
            picker.SelectedIndexChanged += (s, e) => CellParts.Execute(Command, null);

            View = new StackLayout
            {
                Padding = 15,
                Children =
                {
                    CellParts.Label(this, nameof(Title), "SmallBoldLabel"),
                    CellParts.Label(this, nameof(Description), "MicroGreyLabel"),
                    new StackLayout { Orientation = StackOrientation.Horizontal, Children = { CellParts.Label(this, nameof(Prefix), "SmallLabel"), picker } }
                }
            };
        }

        public string Title
        {
            get => (string)GetValue(TitleProperty);
            set => SetValue(TitleProperty, value);
        }

        public string Description
        {
            get => (string)GetValue(DescriptionProperty);
            set => SetValue(DescriptionProperty, value);
        }

        public string Prefix
        {
            get => (string)GetValue(PrefixProperty);
            set => SetValue(PrefixProperty, value);
        }

        public IList ItemsSource
        {
            get => (IList)GetValue(ItemsSourceProperty);
            set => SetValue(ItemsSourceProperty, value);
        }

        public object SelectedItem
        {
            get => GetValue(SelectedItemProperty);
            set => SetValue(SelectedItemProperty, value);
        }

        public ICommand Command
        {
            get => (ICommand)GetValue(CommandProperty);
            set => SetValue(CommandProperty, value);
        }
    }
}
