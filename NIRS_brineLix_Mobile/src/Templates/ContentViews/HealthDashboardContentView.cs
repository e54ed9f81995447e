using NIRS_brineLix_Mobile.Controls;
using Xamarin.Forms;

namespace NIRS_brineLix_Mobile.Templates.ContentViews
{
    /// <summary>
    /// A tile of the health dashboard: image, title, value and unit.
    /// </summary>
    public class HealthDashboardContentView : ContentView
    {
        public static readonly BindableProperty TitleProperty = BindableProperty.Create(nameof(Title), typeof(string), typeof(HealthDashboardContentView));
        public static readonly BindableProperty TitleMoreProperty = BindableProperty.Create(nameof(TitleMore), typeof(string), typeof(HealthDashboardContentView));
        public static readonly BindableProperty DescriptionProperty = BindableProperty.Create(nameof(Description), typeof(string), typeof(HealthDashboardContentView));
        public static readonly BindableProperty ImageProperty = BindableProperty.Create(nameof(Image), typeof(ImageSource), typeof(HealthDashboardContentView));
        public static readonly BindableProperty UnitProperty = BindableProperty.Create(nameof(Unit), typeof(string), typeof(HealthDashboardContentView));

        public HealthDashboardContentView()
        {
            var image = new Image();
            image.SetBinding(Xamarin.Forms.Image.SourceProperty, new Binding(nameof(Image), source: this));
            Content = new Frame
            {
                CornerRadius = 10,
                Content = new StackLayout { Children = { image, Text(nameof(TitleMore)), Text(nameof(Title)), Text(nameof(Description)), Text(nameof(Unit)) } }
            };
        }

        private Label Text(string path)
        {
            var label = new SecureLabel();
            label.SetBinding(Label.TextProperty, new Binding(path, source: this));
            return label;
        }

        public string Title
        {
            get => (string)GetValue(TitleProperty);
            set => SetValue(TitleProperty, value);
        }

        public string TitleMore
        {
            get => (string)GetValue(TitleMoreProperty);
            set => SetValue(TitleMoreProperty, value);
        }

        public string Description
        {
            get => (string)GetValue(DescriptionProperty);
            set => SetValue(DescriptionProperty, value);
        }

        public ImageSource Image
        {
            get => (ImageSource)GetValue(ImageProperty);
            set => SetValue(ImageProperty, value);
        }

        public string Unit
        {
            get => (string)GetValue(UnitProperty);
            set => SetValue(UnitProperty, value);
        }
    }
}
