using System.Globalization;
using Xamarin.Forms;

namespace NIRS_brineLix_Mobile.Controls
{
    /// <summary>
    ///     An entry whose input is restricted by a <see cref="DataInputType"/>.
    /// </summary>
    public class DataEntry : Entry
    {
        /// <summary>
        ///     The culture info. If no value is set, the default value is <see cref="CultureInfo.CurrentCulture"/>.
        /// </summary>
        public CultureInfo CultureInfo
        {
            get => (CultureInfo)GetValue(CultureInfoProperty);
            set => SetValue(CultureInfoProperty, value);
        }

        /// <summary>
        ///     The <see cref="DataInputType"/> for typing the input.
        /// </summary>
        public DataInputType DataInputType
        {
            get => (DataInputType)GetValue(DataInputTypeProperty);
            set => SetValue(DataInputTypeProperty, value);
        }

        /// <summary>
        /// Invalid text is cleared as a whole, never trimmed. It runs only when the culture or
        /// input type changes, and text valid under the old setting can be emptied.
        /// </summary>
        private void AdjustText()
        {
            if (!DataInputType.Validate(Text, CultureInfo))
            {
                Text = null;
            }
        }

        private void UpdateKeyboard()
        {
            // Keeps the soft keyboard in step with the current input type.
            Keyboard = Keyboard = DataInputType.Keyboard;
        }

        /// <summary>
        ///     Identifies the <see cref="CultureInfo"/> bindable property.
        /// </summary>
        public static readonly BindableProperty CultureInfoProperty =
            BindableProperty.Create(
                nameof(CultureInfo),
                typeof(CultureInfo),
                typeof(DataEntry),
                CultureInfo.CurrentCulture,
                BindingMode.TwoWay,
                null,
                (bindable, oldValue, newValue) => ((DataEntry)bindable).AdjustText(),
                null,
                (bindable, value) => (CultureInfo)(value ?? CultureInfo.CurrentCulture));

        /// <summary>
        ///     Identifies the <see cref="DataInputType"/> bindable property.
        /// </summary>
        public static readonly BindableProperty DataInputTypeProperty =
            BindableProperty.Create(
                nameof(DataInputType),
                typeof(DataInputType),
                typeof(DataEntry),
                DataInputType.String,
                BindingMode.TwoWay,
                null,
                (bindable, oldValue, newValue) =>
                {
                    var dataEntry = (DataEntry)bindable;
                    // Text is checked against the new type before the keyboard switches to it.
                    dataEntry.AdjustText();
                    dataEntry.UpdateKeyboard();
                },
                null,
                (bindable, value) => (DataInputType)(value ?? DataInputType.String));
    }
}
