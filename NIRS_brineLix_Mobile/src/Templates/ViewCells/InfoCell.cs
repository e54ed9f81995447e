using Xamarin.Forms;

namespace NIRS_brineLix_Mobile.Templates.ViewCells
{
    /// <summary>
    /// A title with a value beside it.
    /// </summary>
    public class InfoCell : ViewCell
    {
        public static readonly BindableProperty TitleProperty = BindableProperty.Create(nameof(Title), typeof(string), typeof(InfoCell));
        public static readonly BindableProperty ValueProperty = BindableProperty.Create(nameof(Value), typeof(string), typeof(InfoCell));

        public InfoCell()
        {
            var value = CellParts.Label(this, nameof(Value), "SmallLabel");
            value.HorizontalOptions = LayoutOptions.EndAndExpand;
            Layout = new StackLayout
            {
                Padding = 15,
                Children = { new StackLayout { Orientation = StackOrientation.Horizontal, Children = { CellParts.Label(this, nameof(Title), "SmallBoldLabel"), value } } }
            };
            View = Layout;
        }

        protected StackLayout Layout { get; }

        public string Title
        {
            get => (string)GetValue(TitleProperty);
            set => SetValue(TitleProperty, value);
        }

        public string Value
        {
            get => (string)GetValue(ValueProperty);
            set => SetValue(ValueProperty, value);
        }
    }

    /// <summary>
    /// An info cell with a description below.
    /// </summary>
    public class ExtendedInfoCell : InfoCell
    {
        public static readonly BindableProperty DescriptionProperty = BindableProperty.Create(nameof(Description), typeof(string), typeof(ExtendedInfoCell));

        public ExtendedInfoCell()
        {
            Layout.Children.Add(CellParts.Label(this, nameof(Description), "MicroGreyLabel"));
        }

        public string Description
        {
            get => (string)GetValue(DescriptionProperty);
            set => SetValue(DescriptionProperty, value);
        }
    }
}
