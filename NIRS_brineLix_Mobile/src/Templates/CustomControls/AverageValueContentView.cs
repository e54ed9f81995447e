using NIRS_brineLix_Mobile.Controls;
using Xamarin.Forms;

namespace NIRS_brineLix_Mobile.Templates.CustomControls
{
    /// <summary>
    /// A comparison figure of the hydration card: title, value with a trend image, description.
    /// </summary>
    public class AverageValueContentView : ContentView
    {
        public static readonly BindableProperty TitleProperty = BindableProperty.Create("Title", typeof(string), typeof(AverageValueContentView));
        public static readonly BindableProperty ValueProperty = BindableProperty.Create("Value", typeof(string), typeof(AverageValueContentView));
        public static readonly BindableProperty DescriptionProperty = BindableProperty.Create("Description", typeof(string), typeof(AverageValueContentView));
        public static readonly BindableProperty ImageProperty = BindableProperty.Create("Image", typeof(ImageSource), typeof(AverageValueContentView));

        public AverageValueContentView()
        {
            var image = new Image();
            image.SetBinding(Image.SourceProperty, new Binding("Image", source: this));
            Content = new StackLayout
            {
                Children = { Text("Title"), new StackLayout { Orientation = StackOrientation.Horizontal, Children = { Text("Value"), image } }, Text("Description") }
            };
        }

        private Label Text(string path)
        {
            var label = new SecureLabel();
            label.SetBinding(Label.TextProperty, new Binding(path, source: this));
            return label;
        }
    }
}
