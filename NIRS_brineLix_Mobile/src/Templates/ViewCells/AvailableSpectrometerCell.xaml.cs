/*
 * A list cell that turns a tap into a command call: the constructor hooks the cell's Tapped event,
 * and the handler reads the bindable Command and CommandParameter and runs the command only when
 * one is set and CanExecute accepts the parameter.
 */
using System;
using System.Windows.Input;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using static NIRS_brineLix_App.Localization.AppResources;
using Style = Xamarin.Forms.Style;

namespace NIRS_brineLix_Mobile.Templates.ViewCells
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AvailableSpectrometerCell : ViewCell
    {
        #region BindableProperties

        /// <summary>
        /// No default value is given, so Command stays null until bound and taps then do nothing.
        /// </summary>
        public static readonly BindableProperty CommandProperty =
            BindableProperty.Create(
                propertyName: nameof(Command),
                returnType: typeof(ICommand),
                declaringType: typeof(AvailableSpectrometerCell));

        public ICommand Command
        {
            get => (ICommand)GetValue(CommandProperty);
            set => SetValue(CommandProperty, value);
        }

        /// <summary>
        /// The same parameter goes to both CanExecute and Execute, and it may be null.
        /// </summary>
        public static readonly BindableProperty CommandParameterProperty =
            BindableProperty.Create(
                propertyName: nameof(CommandParameter),
                returnType: typeof(object),
                declaringType: typeof(AvailableSpectrometerCell));

        public object CommandParameter
        {
            get => GetValue(CommandParameterProperty);
            set => SetValue(CommandParameterProperty, value);
        }
        #endregion

        public AvailableSpectrometerCell()
        {
            InitializeComponent();
            Tapped += AvailableSpectrometerCell_Tapped;
        }

        void AvailableSpectrometerCell_Tapped(object sender, EventArgs e)
        {
            // The null check keeps unbound cells from throwing. CanExecute is asked on every tap,
            // so a disabled command silently ignores the tap.
            if (Command != null && Command.CanExecute(CommandParameter))
                Command.Execute(CommandParameter);
        }
    }
}
