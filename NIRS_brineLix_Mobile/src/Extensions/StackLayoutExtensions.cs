/*
 * Fluent helpers for assembling StackLayouts, each returning the same layout for chaining.
 */
using NIRS_brineLix_App;
using NIRS_brineLix_Mobile.Controls;
using Xamarin.Forms;

namespace NIRS_brineLix_Mobile.Extensions
{
    public static class StackLayoutExtensions
    {
        /// <summary>
        /// Neither text nor style is checked; a SecureLabel with both applied is appended after the
        /// existing children.
        /// </summary>
        public static StackLayout AddLabel(this StackLayout @this, string text, Style style)
        {
            Preconditions.ThrowIfNull(@this, nameof(@this));
            @this.Children
                .Add(new SecureLabel {Style = style, Text = text});
            return @this;
        }
        public static StackLayout AddItem(this StackLayout @this, View item)
        {
            Preconditions.ThrowIfNull(@this, nameof(@this));
            Preconditions.ThrowIfNull(item,  nameof(item));

            @this.Children.Add(item);
            return @this;
        }
        /// <summary>
        /// Orientation applies to the whole layout, including children already added, so the order
        /// of this call within a chain does not matter.
        /// </summary>
        public static StackLayout Horizontal(this StackLayout @this)
        {
            Preconditions.ThrowIfNull(@this, nameof(@this));

            @this.Orientation = StackOrientation.Horizontal;
            return @this;
        }
    }
}
