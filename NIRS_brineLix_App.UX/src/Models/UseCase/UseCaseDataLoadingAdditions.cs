/*
 * Carries the raw display templates, raw predefined metadata templates and scorer manifests that a
 * full UseCaseDataLoadingResult holds next to its use-case data. The lists are kept by reference.
 */
using System.Collections.Generic;
using NIRS_brineLix_App.Models.DisplayTemplate.Raw;
using NIRS_brineLix_App.Models.Metadata.Predefined.Raw;
using NIRS_brineLix_App.Models.Scorer;

namespace NIRS_brineLix_App.UX.Models.UseCase
{
    public class UseCaseDataLoadingAdditions
    {
        public UseCaseDataLoadingAdditions(List<RawDisplayTemplate> rawDisplayTemplates,
                                           List<RawPredefinedMetadataTemplate> rawPredefinedMetadataTemplates,
                                           List<CtsScorerManifest> ctsScorerManifests)
        {
            // Only the metadata template and manifest lists are checked. RawDisplayTemplates can
            // therefore be null, and readers must allow for that.
            Preconditions.ThrowIfNull(rawPredefinedMetadataTemplates, nameof(rawPredefinedMetadataTemplates));
            Preconditions.ThrowIfNull(ctsScorerManifests, nameof(ctsScorerManifests));
            
            RawDisplayTemplates = rawDisplayTemplates;
            RawPredefinedMetadataTemplates = rawPredefinedMetadataTemplates;
            CtsScorerManifests = ctsScorerManifests;
        }
        
        public List<RawDisplayTemplate> RawDisplayTemplates { get; }
        public List<RawPredefinedMetadataTemplate> RawPredefinedMetadataTemplates { get; }
        public List<CtsScorerManifest> CtsScorerManifests { get; }
    }
}
