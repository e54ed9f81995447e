/*
 * Text entry meant for numbers that writes "0" back into the field when it loses focus empty or
 * holding only whitespace. It also carries Minimum and Maximum as bindable integer properties and
 * exposes a pattern for text that starts with pairs of zeros.
 */
using Xamarin.Forms;

namespace NIRS_brineLix_Mobile.Controls
{
    /// <inheritdoc />
    public class NumericEntry : Entry
    {
        #region Fields

        /// <summary>
        /// Matches text beginning with one or more "00" pairs followed by anything: "005" and "000"
        /// match, "05" does not.
        /// </summary>
        public const string LeadingZerosRegex = @"^(00)+(.)*$";

        #endregion

        #region Properties

        public static readonly BindableProperty MaximumProperty = BindableProperty.Create(
            nameof(Maximum),
            typeof(int),
            typeof(NumericEntry),
            null,
            BindingMode.TwoWay);

        public static readonly BindableProperty MinimumProperty = BindableProperty.Create(
            nameof(Minimum),
            typeof(int),
            typeof(NumericEntry),
            null,
            BindingMode.TwoWay);

        #endregion

        #region Constructors

        public NumericEntry()
        {
            // The property name is compared as a literal string, and the check runs only on the
            // change to unfocused, so an empty field stays empty while the user is typing.
            PropertyChanged += (s, e) =>
            {
                if (e.PropertyName == "IsFocused" && !IsFocused && string.IsNullOrWhiteSpace(Text))
                {
                    Text = "0";
                }
            };
        }

        #endregion

        #region Register Getters Setters

        /// <summary>
        /// The maximum the control can contain.
        /// </summary>
        public int Maximum
        {
            get => (int)GetValue(MaximumProperty);
            set => SetValue(MaximumProperty, value);
        }

        /// <summary>
        /// The lowest the control can contain.
        /// </summary>
        public int Minimum
        {
            get => (int)GetValue(MinimumProperty);
            set => SetValue(MinimumProperty, value);
        }

        #endregion
    }
}
