/*
 * Groups a campaign, a sample and a list of metadata items into one read-only holder. The
 * constructor keeps the given references as passed, with no null checks.
 */
using System.Collections.Generic;
using NIRS_brineLix_App.Models.Metadata;

namespace NIRS_brineLix_App.UX.Models.Metadata
{
    public class MetadataSet
    {
        public MetadataSet(Campaign campaign, Sample sample, List<MetadataItem> metadata)
        {
            Campaign = campaign;
            Sample = sample;
            Metadata = metadata;
        }

        public Campaign Campaign { get; }
        public Sample Sample { get; }
        public List<MetadataItem> Metadata { get; }
    }
}
