using System.Windows.Input;
using NIRS_brineLix_Mobile.Controls;
using Xamarin.Forms;

namespace NIRS_brineLix_Mobile.Templates.ViewCells
{
    /// <summary>
    /// Pieces the code-built cells share: labels styled from the application resources, bound to
    /// the cell's own properties, and a tap that runs the cell's command.
    /// </summary>
    internal static class CellParts
    {
        public static SecureLabel Label(Cell cell, string path, string styleKey)
        {
            var label = new SecureLabel { VerticalTextAlignment = TextAlignment.Center };
            label.SetDynamicResource(VisualElement.StyleProperty, styleKey);
            label.SetBinding(Xamarin.Forms.Label.TextProperty, new Binding(path, source: cell));
            return label;
        }

        public static void Execute(ICommand command, object parameter)
        {
            if (command != null && command.CanExecute(parameter))
                command.Execute(parameter);
        }
    }
}
