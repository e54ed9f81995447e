using Xamarin.Forms;

namespace NIRS_brineLix_Mobile.Controls
{
    /// <summary>
    /// A ProgressBar with a bindable BarColor, TwoWay by default and starting at Color.Default.
    /// </summary>
    public class AppProgressBar : ProgressBar
    {
        #region Bindable Properties

        /// <summary>
        ///     Identifies the <see cref="BarColor"/> bindable property.
        /// </summary>
        public static readonly BindableProperty BarColorProperty =
            BindableProperty.Create(
                nameof(BarColor),
                typeof(Color),
                typeof(AppProgressBar),
                Color.Default,
                BindingMode.TwoWay
            );

        #endregion

        #region Properties

        /// <summary>
        ///     The brush color to defines the progress bar color
        /// </summary>
        public Color BarColor
        {
            get => (Color) GetValue(BarColorProperty);
            set => SetValue(BarColorProperty, value);
        }

        #endregion
    }
}
