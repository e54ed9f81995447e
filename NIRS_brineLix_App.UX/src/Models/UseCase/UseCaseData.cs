/*
 * Holds the loaded use cases together with lookup tables for picture file paths, display
 * templates, predefined metadata templates and scorer manifests. The constructor rejects null for
 * each of the five arguments and then keeps the given collections by reference, so changes the
 * caller makes to them later show through these properties.
 */
using System.Collections.Generic;
using NIRS_brineLix_App.Models.DisplayTemplate;
using NIRS_brineLix_App.Models.FileSystem;
using NIRS_brineLix_App.Models.Metadata.Predefined;
using NIRS_brineLix_App.Models.Scorer;
using NIRS_brineLix_App.Models.UseCase;
using Type = System.Type;

namespace NIRS_brineLix_App.UX.Models.UseCase
{
    public class UseCaseData
    {
        /// <summary>
        /// The use-case type is fully qualified because, inside this namespace, the simple name
        /// UseCase is found first as the namespace segment NIRS_brineLix_App.UX.Models.UseCase
        /// rather than as the model type.
        /// </summary>
        public UseCaseData(List<NIRS_brineLix_App.Models.UseCase.UseCase> useCases,
            Dictionary<string, FilePath> pictureFilePaths, 
            Dictionary<string, DisplayTemplate> displayTemplates, 
            Dictionary<string, IPredefinedMetadataTemplate> predefinedMetadataTemplates, 
            Dictionary<IScorerAssociated, ScorerManifest> scorerManifests)
        {
            Preconditions.ThrowIfNull(useCases, nameof(useCases));
            Preconditions.ThrowIfNull(pictureFilePaths, nameof(pictureFilePaths));
            Preconditions.ThrowIfNull(displayTemplates, nameof(displayTemplates));
            Preconditions.ThrowIfNull(predefinedMetadataTemplates, nameof(predefinedMetadataTemplates));
            Preconditions.ThrowIfNull(predefinedMetadataTemplates, nameof(predefinedMetadataTemplates));
            Preconditions.ThrowIfNull(scorerManifests, nameof(scorerManifests));

            UseCases = useCases;
            PictureFilePaths = pictureFilePaths;
            DisplayTemplates = displayTemplates;
            PredefinedMetadataTemplates = predefinedMetadataTemplates;
            ScorerManifests = scorerManifests;
        }

        public List<NIRS_brineLix_App.Models.UseCase.UseCase> UseCases { get; }
        public Dictionary<string, FilePath> PictureFilePaths { get; }
        public Dictionary<string, DisplayTemplate> DisplayTemplates { get; }
        public Dictionary<string, IPredefinedMetadataTemplate> PredefinedMetadataTemplates { get; }
        public Dictionary<IScorerAssociated, ScorerManifest> ScorerManifests { get; }
    }
}
