using System.Windows.Input;
using NIRS_brineLix_App.Localization;
using NIRS_brineLix_Mobile.Controls;
using NIRS_brineLix_Mobile.Converters.Spectrometer;
using Xamarin.Forms;

namespace NIRS_brineLix_Mobile.Templates.ViewCells
{
    /// <summary>
    /// A known spectrometer (the binding context), marked when it is the default one; a tap runs
    /// the command.
    /// </summary>
    public class KnownSpectrometerCell : ViewCell
    {
        public static readonly BindableProperty CommandProperty = BindableProperty.Create(nameof(Command), typeof(ICommand), typeof(KnownSpectrometerCell));
        public static readonly BindableProperty CommandParameterProperty = BindableProperty.Create(nameof(CommandParameter), typeof(object), typeof(KnownSpectrometerCell));

        public KnownSpectrometerCell()
        {
            var name = new SecureLabel();
            name.SetDynamicResource(VisualElement.StyleProperty, "SmallLabel");
            name.SetBinding(Label.TextProperty, new Binding("."));

            var defaultLabel = new SecureLabel { Text = AppResources.DefaultSpectrometer, VerticalTextAlignment = TextAlignment.Center };
            defaultLabel.SetDynamicResource(VisualElement.StyleProperty, "MicroGreyLabel");
            defaultLabel.SetBinding(VisualElement.IsVisibleProperty, new Binding(".", converter: new IsDefaultSpectrometerConverter()));

            View = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                Padding = 15,
                Spacing = 15,
                Children = { name, defaultLabel, new Image { HorizontalOptions = LayoutOptions.EndAndExpand, Source = "next_grey.png" } }
            };
            Tapped += (s, e) => CellParts.Execute(Command, CommandParameter);
        }

        public ICommand Command
        {
            get => (ICommand)GetValue(CommandProperty);
            set => SetValue(CommandProperty, value);
        }

        public object CommandParameter
        {
            get => GetValue(CommandParameterProperty);
            set => SetValue(CommandParameterProperty, value);
        }
    }
}
