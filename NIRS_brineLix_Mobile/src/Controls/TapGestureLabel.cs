/*
 * Label that reacts to taps in two ways at once: a tap gesture recognizer runs the label's Command
 * with CommandParameter, and the label also raises its own Tapped event. The recognizer's
 * properties are bound to the label's, so later changes to Command or CommandParameter are picked
 * up without rebuilding the recognizer.
 */
using System;
using System.Windows.Input;
using Xamarin.Forms;

namespace NIRS_brineLix_Mobile.Controls
{
    /// <inheritdoc />
    public class TapGestureLabel : SecureLabel
    {
        #region Properties

        public static readonly BindableProperty CommandProperty = BindableProperty.Create(
            nameof(Command),
            typeof(ICommand),
            typeof(TapGestureLabel),
            null,
            BindingMode.TwoWay);

        public static readonly BindableProperty CommandParameterProperty = BindableProperty.Create(
            nameof(CommandParameter),
            typeof(object),
            typeof(TapGestureLabel),
            null,
            BindingMode.TwoWay);

        #endregion

        #region Events

        /// <summary>
        /// Raised on every tap, alongside the command, with the label as sender and empty event
        /// args.
        /// </summary>
        public event EventHandler Tapped;

        #endregion

        #region Constructors

        public TapGestureLabel()
        {
            var tapGestureRecognizer = new TapGestureRecognizer();

            // The bindings use the label itself as source, so they ignore the label's
            // BindingContext and follow its own properties.
            tapGestureRecognizer.SetBinding(TapGestureRecognizer.CommandProperty, new Binding(nameof(Command), BindingMode.Default, null, null, null, this));
            tapGestureRecognizer.SetBinding(TapGestureRecognizer.CommandParameterProperty, new Binding(nameof(CommandParameter), BindingMode.Default, null, null, null, this));

            tapGestureRecognizer.Tapped += (s, e) =>
            {
                Tapped?.Invoke(this, EventArgs.Empty);
            };

            GestureRecognizers.Add(tapGestureRecognizer);
        }

        #endregion

        #region Register Getters Setters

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

        #endregion
    }
}
