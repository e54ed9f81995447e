/*
 * Button whose image is chosen by file name from an icon name, a colour name and the enabled
 * state. Changes to IsEnabled, Icon or IconColor all go through one handler that rebuilds the
 * image source, so the image is only set once one of these three has been assigned or changed.
 */
using Xamarin.Forms;

namespace NIRS_brineLix_Mobile.Controls
{
    /// <inheritdoc />
    public class IconButton : Button
    {
        #region Properties

        /// <summary>
        /// Name of the icon, used as the start of the image file name.
        /// </summary>
        public static readonly BindableProperty IconProperty = BindableProperty.Create(
            nameof(Icon),
            typeof(string),
            typeof(IconButton),
            null,
            BindingMode.TwoWay);

        /// <summary>
        /// Colour name appended to the icon name; it is ignored while the button is disabled.
        /// </summary>
        public static readonly BindableProperty IconColorProperty = BindableProperty.Create(
            nameof(IconColor),
            typeof(string),
            typeof(IconButton),
            null,
            BindingMode.TwoWay);

        #endregion

        #region Constructors

        public IconButton()
        {
            PropertyChanged += IconButton_PropertyChanged;
        }

        #endregion

        #region EVents

        private void IconButton_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            if (e.PropertyName == IsEnabledProperty.PropertyName || e.PropertyName == IconProperty.PropertyName || e.PropertyName == IconColorProperty.PropertyName)
            {
                SetIcon();
            }
        }

        #endregion

        #region Methods

        private void SetIcon()
        {
            // With Icon "save" and IconColor "blue" this gives "save_blue.png" when enabled and
            // "save_grey.png" when disabled; the string is converted to a file image source.
            ImageSource = IsEnabled ? $"{Icon}_{IconColor}.png" : $"{Icon}_grey.png";
        }

        #endregion

        #region Register Getters Setters

        public string Icon
        {
            get => GetValue(IconProperty) as string;
            set => SetValue(IconProperty, value);
        }

        public string IconColor
        {
            get => GetValue(IconColorProperty) as string;
            set => SetValue(IconColorProperty, value);
        }

        #endregion
    }
}
