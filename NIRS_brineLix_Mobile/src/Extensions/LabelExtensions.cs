/*
 * Fluent helpers for building a Label's formatted text. AssignFormattedText must run first because
 * AddSpan does nothing while FormattedText is null. Calling AssignFormattedText again discards any
 * spans added before.
 */
using NIRS_brineLix_App;
using Xamarin.Forms;

namespace NIRS_brineLix_Mobile.Extensions
{
    public static class LabelExtensions
    {
        public static Label AssignFormattedText(this Label @this)
        {
            Preconditions.ThrowIfNull(@this, nameof(@this));

            @this.FormattedText = new FormattedString();
            return @this;
        }

        public static Label AddSpan(this Label @this, Span span)
        {
            Preconditions.ThrowIfNull(@this, nameof(@this));
            Preconditions.ThrowIfNull(span,  nameof(span));

            @this.FormattedText?.Spans.Add(span);
            return @this;
        }
    }
}
