/*
 * Fluent span helpers. ApplyResultStyle copies text colour, font weight and font size from a
 * ResultStyle onto a span with a transparent background, and leaves the span untouched when the
 * style is null. SetText assigns the text and returns the span for chaining.
 */
using NIRS_brineLix_App;
using NIRS_brineLix_App.Models.DisplayTemplate.ResultStyle;
using Xamarin.Forms;

namespace NIRS_brineLix_Mobile.Extensions
{
    public static class SpanExtensions
    {
        public static Span ApplyResultStyle(this Span            @this, ResultStyle style)
        {
            Preconditions.ThrowIfNull(@this, nameof(@this));

            if (style == null)
            {
                return @this;
            }

            @this.BackgroundColor = Color.Transparent;
            @this.TextColor       = style.TextColor.ToColor();
            @this.FontAttributes  = style.FontWeight.ToFontAttributes();
            @this.FontSize        = style.FontSize.ToDouble();

            return @this;
        }

        public static Span SetText(this           Span @this, string text)
        {
            Preconditions.ThrowIfNull(@this, nameof(@this));

            @this.Text = text;
            return     @this;
        }
    }
}
