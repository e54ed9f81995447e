/*
 * Builds a predefined metadata template whose single entry is the integration time option list
 * made from the given allowed values, and a null sequence is rejected before any building.
 */
using System.Collections.Generic;

namespace NIRS_brineLix_App.Models.Metadata.Predefined.Specialized
{
    public static class DataCollectionMetadataTemplate
    {
        public static IPredefinedMetadataTemplate Create(IEnumerable<int> allowedIntegrationTimes)
        {
            Preconditions.ThrowIfNull(allowedIntegrationTimes, nameof(allowedIntegrationTimes));

            return new PredefinedMetadataTemplate.Builder()
                .Add(IntegrationTimeMetadata.CreatePredefined(allowedIntegrationTimes))
                .Build();
        }
    }
}
