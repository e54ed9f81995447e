using System.Windows.Input;
using NIRS_brineLix_Mobile.Controls;
using Xamarin.Forms;

namespace NIRS_brineLix_Mobile.Templates.ViewCells
{
    /// <summary>
    /// A title and description with an icon button that starts an activity; a spinner shows while
    /// it runs.
    /// </summary>
    public class ActivityCell : ViewCell
    {
        public static readonly BindableProperty TitleProperty = BindableProperty.Create(nameof(Title), typeof(string), typeof(ActivityCell));
        public static readonly BindableProperty DescriptionProperty = BindableProperty.Create(nameof(Description), typeof(string), typeof(ActivityCell));
        public static readonly BindableProperty IconProperty = BindableProperty.Create(nameof(Icon), typeof(string), typeof(ActivityCell));
        public static readonly BindableProperty IsRunningProperty = BindableProperty.Create(nameof(IsRunning), typeof(bool), typeof(ActivityCell));
        public static readonly BindableProperty CommandProperty = BindableProperty.Create(nameof(Command), typeof(ICommand), typeof(ActivityCell));

        public ActivityCell()
        {
            var button = new IconButton();
            button.SetDynamicResource(VisualElement.StyleProperty, "DefaultIconOnlyButton");
            button.SetBinding(IconButton.IconProperty, new Binding(nameof(Icon), source: this));
            button.SetBinding(Button.CommandProperty, new Binding(nameof(Command), source: this));
            button.SetBinding(VisualElement.IsVisibleProperty, new Binding(nameof(IsRunning), source: this, converter: new Converters.Common.InverseBoolConverter()));

            var indicator = new ActivityIndicator();
            indicator.SetDynamicResource(VisualElement.StyleProperty, "ActivityIndicator");
            indicator.SetBinding(ActivityIndicator.IsRunningProperty, new Binding(nameof(IsRunning), source: this));
            indicator.SetBinding(VisualElement.IsVisibleProperty, new Binding(nameof(IsRunning), source: this));

            var grid = new Grid { Padding = 15, ColumnDefinitions = { new ColumnDefinition(), new ColumnDefinition { Width = GridLength.Auto } } };
            grid.Children.Add(new StackLayout { Children = { CellParts.Label(this, nameof(Title), "SmallBoldLabel"), CellParts.Label(this, nameof(Description), "MicroGreyLabel") } }, 0, 0);
            grid.Children.Add(button, 1, 0);
            grid.Children.Add(indicator, 1, 0);
            View = grid;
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

        public string Icon
        {
            get => (string)GetValue(IconProperty);
            set => SetValue(IconProperty, value);
        }

        public bool IsRunning
        {
            get => (bool)GetValue(IsRunningProperty);
            set => SetValue(IsRunningProperty, value);
        }

        public ICommand Command
        {
            get => (ICommand)GetValue(CommandProperty);
            set => SetValue(CommandProperty, value);
        }
    }
}
