using NIRS_brineLix_App.Localization;
using NIRS_brineLix_Mobile.Controls;
using Xamarin.Forms;

namespace NIRS_brineLix_Mobile.Templates.ContentViews
{
    /// <summary>
    /// A titled whole-number entry with its unit and the allowed range shown below.
    /// </summary>
    public class NumericInput : ContentView
    {
        public static readonly BindableProperty TitleProperty = BindableProperty.Create(nameof(Title), typeof(string), typeof(NumericInput));
        public static readonly BindableProperty UnitProperty = BindableProperty.Create(nameof(Unit), typeof(string), typeof(NumericInput));
        public static readonly BindableProperty ValueProperty = BindableProperty.Create(nameof(Value), typeof(int), typeof(NumericInput), 0, BindingMode.TwoWay);
        public static readonly BindableProperty MinimumProperty = BindableProperty.Create(nameof(Minimum), typeof(int), typeof(NumericInput), 0);
        public static readonly BindableProperty MaximumProperty = BindableProperty.Create(nameof(Maximum), typeof(int), typeof(NumericInput), int.MaxValue);
        public static readonly BindableProperty DisplayMinProperty = BindableProperty.Create(nameof(DisplayMin), typeof(int), typeof(NumericInput), 0);
        public static readonly BindableProperty DisplayMaxProperty = BindableProperty.Create(nameof(DisplayMax), typeof(int), typeof(NumericInput), 0);

        public NumericInput()
        {
            var title = new SecureLabel();
            title.SetDynamicResource(StyleProperty, "SmallLabel");
            title.SetBinding(Label.TextProperty, new Binding(nameof(Title), source: this));

            var entry = new NumericEntry();
            entry.SetDynamicResource(StyleProperty, "NumericEntry");
            entry.SetBinding(NumericEntry.MinimumProperty, new Binding(nameof(Minimum), source: this));
            entry.SetBinding(NumericEntry.MaximumProperty, new Binding(nameof(Maximum), source: this));
            entry.SetBinding(Entry.TextProperty, new Binding(nameof(Value), BindingMode.TwoWay, source: this));

            var unit = new SecureLabel { VerticalTextAlignment = TextAlignment.Center };
            unit.SetDynamicResource(StyleProperty, "SmallLabel");
            unit.SetBinding(Label.TextProperty, new Binding(nameof(Unit), source: this));

            var range = new SecureLabel();
            range.SetDynamicResource(StyleProperty, "MicroGreyLabel");
            range.SetBinding(Label.TextProperty, new MultiBinding
            {
                StringFormat = AppResources.Common_MinMaxValues,
                Bindings = { new Binding(nameof(DisplayMin), source: this), new Binding(nameof(DisplayMax), source: this) }
            });

            Content = new StackLayout
            {
                Padding = new Thickness(15, 5),
                Children = { title, new StackLayout { Orientation = StackOrientation.Horizontal, Children = { entry, unit } }, range }
            };
        }

        public string Title
        {
            get => (string)GetValue(TitleProperty);
            set => SetValue(TitleProperty, value);
        }

        public string Unit
        {
            get => (string)GetValue(UnitProperty);
            set => SetValue(UnitProperty, value);
        }

        public int Value
        {
            get => (int)GetValue(ValueProperty);
            set => SetValue(ValueProperty, value);
        }

        public int Minimum
        {
            get => (int)GetValue(MinimumProperty);
            set => SetValue(MinimumProperty, value);
        }

        public int Maximum
        {
            get => (int)GetValue(MaximumProperty);
            set => SetValue(MaximumProperty, value);
        }

        public int DisplayMin
        {
            get => (int)GetValue(DisplayMinProperty);
            set => SetValue(DisplayMinProperty, value);
        }

        public int DisplayMax
        {
            get => (int)GetValue(DisplayMaxProperty);
            set => SetValue(DisplayMaxProperty, value);
        }
    }
}
