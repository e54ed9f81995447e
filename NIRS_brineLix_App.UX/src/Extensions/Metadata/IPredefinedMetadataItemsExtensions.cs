/*
 * Reads the integration time from a set of predefined metadata items as a float. Only the first
 * item recognized as integration time counts, and it must be marked valid and parse as a float.
 */
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Linq;
using NIRS_brineLix_App.Models.Metadata.Predefined;
using NIRS_brineLix_App.Models.Metadata.Predefined.Specialized;
using NIRS_brineLix_App.UX.Models.Metadata.Predefined;

namespace NIRS_brineLix_App.UX.Extensions.Metadata
{
    public static class IPredefinedMetadataItemsExtensions
    {
        public static bool TryGetValidIntegrationTime(this IPredefinedMetadataItems @this,
            [NotNullWhen(true)] out float? integrationTime)
        {
            Preconditions.ThrowIfNull(@this, nameof(@this));
            
            // Any later integration-time item is ignored, even when this first one is invalid or
            // unparsable.
            IPredefinedMetadataItem integrationTimeItem = @this?.FirstOrDefault(
                item => IntegrationTimeMetadata.IsIntegrationTime(item.PredefinedMetadata));

            // The invariant culture makes "12.5" yield 12.5f on any device locale, while "12,5"
            // fails to parse, and the method then returns false with a null value.
            if (integrationTimeItem is not null && integrationTimeItem.Validity == MetadataValidity.Valid &&
                float.TryParse(integrationTimeItem.Value, NumberStyles.Float, CultureInfo.InvariantCulture,
                    out float integrationTimeValue))
            {
                integrationTime = integrationTimeValue;
                return true;
            }

            integrationTime = null;
            return false;
        }
    }
}
