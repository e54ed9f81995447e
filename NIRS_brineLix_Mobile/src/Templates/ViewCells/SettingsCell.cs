using System.Windows.Input;
using Xamarin.Forms;

namespace NIRS_brineLix_Mobile.Templates.ViewCells
{
    /// <summary>
    /// A title and detail that open a settings page when tapped.
    /// </summary>
    public class SettingsCell : ViewCell
    {
        public static readonly BindableProperty TitleProperty = BindableProperty.Create(nameof(Title), typeof(string), typeof(SettingsCell));
        public static readonly BindableProperty DetailProperty = BindableProperty.Create(nameof(Detail), typeof(string), typeof(SettingsCell));
        public static readonly BindableProperty CommandProperty = BindableProperty.Create(nameof(Command), typeof(ICommand), typeof(SettingsCell));

        public SettingsCell()
        {
            View = new Grid
            {
                Padding = 15,
                ColumnDefinitions = { new ColumnDefinition(), new ColumnDefinition { Width = GridLength.Auto } },
                Children =
                {
                    new StackLayout { Children = { CellParts.Label(this, nameof(Title), "SmallBoldLabel"), CellParts.Label(this, nameof(Detail), "MicroGreyLabel") } },
                }
            };
            ((Grid)View).Children.Add(new Image { Source = "next_grey.png" }, 1, 0);
            Tapped += (s, e) => CellParts.Execute(Command, null);
        }

        public SettingsCell(string title, ICommand command, string detail) : this()
        {
            Title = title;
            Command = command;
            Detail = detail;
        }

        public string Title
        {
            get => (string)GetValue(TitleProperty);
            set => SetValue(TitleProperty, value);
        }

        public string Detail
        {
            get => (string)GetValue(DetailProperty);
            set => SetValue(DetailProperty, value);
        }

        public ICommand Command
        {
            get => (ICommand)GetValue(CommandProperty);
            set => SetValue(CommandProperty, value);
        }
    }
}
