/*
 * Writes the parts of a finished loading result to the local repositories in a fixed order: use
 * cases, display templates, predefined metadata templates, then CTS scorer manifests. Use cases
 * come from result.Data, and the other three come from result.Additions. Display templates are
 * replaced as one list, while metadata templates and manifests are written one item at a time.
 * Every step is synchronous and nothing is undone, so an exception partway leaves the earlier
 * steps already stored.
 */
using NIRS_brineLix_App.Models.DisplayTemplate.Raw;
using NIRS_brineLix_App.Models.Metadata.Predefined.Raw;
using NIRS_brineLix_App.Models.Scorer;
using NIRS_brineLix_App.Models.UseCase;
using NIRS_brineLix_App.Repositories.DisplayTemplate;
using NIRS_brineLix_App.Repositories.Metadata;
using NIRS_brineLix_App.Repositories.Scorer;
using NIRS_brineLix_App.Repositories.UseCase;
using NIRS_brineLix_App.UX.Models.UseCase;
using System.Collections.Generic;
using UC = NIRS_brineLix_App.Models.UseCase.UseCase;

namespace NIRS_brineLix_App.UX.Helpers.UseCase
{
    public class UseCaseDataLocalStorer : IUseCaseDataLocalStorer
    {
        readonly ILocalRawDisplayTemplateRepository _localRawDisplayTemplateRepository;
        readonly ILocalRawPredefinedMetadataTemplateRepository _localRawPredefinedMetadataTemplateRepository;
        readonly ILocalScorerManifestRepository _localScorerManifestRepository;
        readonly ILocalUseCaseRepository _localUseCaseRepository;

        public UseCaseDataLocalStorer(
            ILocalRawDisplayTemplateRepository localRawDisplayTemplateRepository,
            ILocalRawPredefinedMetadataTemplateRepository localRawPredefinedMetadataTemplateRepository,
            ILocalScorerManifestRepository localScorerManifestRepository,
            ILocalUseCaseRepository localUseCaseRepository
        )
        {
            // All four repositories are checked here, so a missing one fails when the storer is
            // built and not during Store.
            Preconditions.ThrowIfNull(localRawDisplayTemplateRepository, nameof(localRawDisplayTemplateRepository));
            Preconditions.ThrowIfNull(localRawPredefinedMetadataTemplateRepository, nameof(localRawPredefinedMetadataTemplateRepository));
            Preconditions.ThrowIfNull(localScorerManifestRepository, nameof(localScorerManifestRepository));
            Preconditions.ThrowIfNull(localUseCaseRepository, nameof(localUseCaseRepository));

            _localRawDisplayTemplateRepository = localRawDisplayTemplateRepository;
            _localRawPredefinedMetadataTemplateRepository = localRawPredefinedMetadataTemplateRepository;
            _localScorerManifestRepository = localScorerManifestRepository;
            _localUseCaseRepository = localUseCaseRepository;
        }

        public void Store(UseCaseDataLoadingResult result)
        {
            StoreUseCases(result.Data.UseCases, result.Context);
            StoreRawDisplayTemplates(result.Additions.RawDisplayTemplates);
            StoreRawPredefinedMetadataTemplates(result.Additions.RawPredefinedMetadataTemplates);
            StoreCtsScorerManifests(result.Additions.CtsScorerManifests);
        }

        void StoreUseCases(List<UC> useCases, UseCaseDataLoadingContext context)
        {
            // This branches the same way as UseCaseDataLocalLoader.GetUseCases: a null
            // spectrometer writes the unscoped set and ignores the user, and otherwise the write
            // is scoped by spectrometer and user.
            if (context.Spectrometer == null)
            {
                _localUseCaseRepository.StoreUseCases(useCases);
            }
            else
            {
                _localUseCaseRepository.StoreUseCases(useCases, context.Spectrometer, context.User);
            }
        }

        void StoreRawDisplayTemplates(List<RawDisplayTemplate> rawDisplayTemplates)
        {
            // A null list leaves the stored display templates untouched. A non-null list replaces
            // the whole stored list, even when it is empty.
            if (rawDisplayTemplates != null)
            {
                _localRawDisplayTemplateRepository.ReplaceList(rawDisplayTemplates);
            }
        }

        void StoreRawPredefinedMetadataTemplates(List<RawPredefinedMetadataTemplate> rawPredefinedMetadataTemplates)
        {
            // Each template is passed to Replace one at a time, in list order. An empty list
            // writes nothing.
            foreach (var rawPredefinedMetadataTemplate in rawPredefinedMetadataTemplates)
            {
                _localRawPredefinedMetadataTemplateRepository.Replace(rawPredefinedMetadataTemplate);
            }
        }

        void StoreCtsScorerManifests(List<CtsScorerManifest> ctsScorerManifests)
        {
            // Manifests are stored one at a time in list order, and an empty list stores nothing.
            foreach (var ctsScorerManifest in ctsScorerManifests)
            {
                _localScorerManifestRepository.StoreCtsScorerManifest(ctsScorerManifest);
            }
        }
    }
}
