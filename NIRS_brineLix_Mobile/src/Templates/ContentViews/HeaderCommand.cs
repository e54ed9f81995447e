using System.Collections.Generic;
using System.Windows.Input;
using Xamarin.Forms;

namespace NIRS_brineLix_Mobile.Templates.ContentViews
{
    /// <summary>
    /// An icon button of a Header, bound against the header's binding context.
    /// </summary>
    public class HeaderCommand : BindableObject
    {
        public static readonly BindableProperty CommandProperty = BindableProperty.Create(nameof(Command), typeof(ICommand), typeof(HeaderCommand));
        public static readonly BindableProperty IconProperty = BindableProperty.Create(nameof(Icon), typeof(string), typeof(HeaderCommand));

        public ICommand Command
        {
            get => (ICommand)GetValue(CommandProperty);
            set => SetValue(CommandProperty, value);
        }

        public string Icon
        {
            get => (string)GetValue(IconProperty);
            set => SetValue(IconProperty, value);
        }
    }

    public class HeaderCommandCollection : List<HeaderCommand>
    {
    }
}
