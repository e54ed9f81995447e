/*
 * Builds use-case data from local storage only. Use cases are read first, and most later steps
 * work from that list: picture paths, the predefined metadata templates those use cases reference,
 * and the manifests for their downloadable scorers, which are decrypted for the context's backend
 * region. Display templates are read and parsed without reference to the use cases. A referenced
 * metadata template or scorer manifest that is missing locally throws instead of being skipped, so
 * an incomplete local store fails the whole load.
 */
using NIRS_brineLix_App.Extensions;
using NIRS_brineLix_App.Models.Backend;
using NIRS_brineLix_App.Models.DisplayTemplate;
using NIRS_brineLix_App.Models.FileSystem;
using NIRS_brineLix_App.Models.Metadata.Predefined;
using NIRS_brineLix_App.Models.Metadata.Predefined.Raw;
using NIRS_brineLix_App.Models.Scorer;
using NIRS_brineLix_App.Models.Spectrometer;
using NIRS_brineLix_App.Models.UseCase;
using NIRS_brineLix_App.Models.User;
using NIRS_brineLix_App.Parsers.Metadata;
using NIRS_brineLix_App.Repositories.DisplayTemplate;
using NIRS_brineLix_App.Repositories.Metadata;
using NIRS_brineLix_App.Repositories.Scorer;
using NIRS_brineLix_App.Repositories.UseCase;
using NIRS_brineLix_App.UX.Helpers.Cryptography;
using NIRS_brineLix_App.UX.Helpers.DisplayTemplate;
using NIRS_brineLix_App.UX.Models.UseCase;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using UC = NIRS_brineLix_App.Models.UseCase.UseCase;
using DT = NIRS_brineLix_App.Models.DisplayTemplate.DisplayTemplate;

namespace NIRS_brineLix_App.UX.Helpers.UseCase
{
    using User = NIRS_brineLix_App.Models.User.User;
    using Spectrometer = NIRS_brineLix_App.Models.Spectrometer.Spectrometer;
    /// <summary>
    /// Apart from its injected dependencies the loader keeps no state, so each Load call reads
    /// everything again and reflects the local store at that moment.
    /// </summary>
    public class UseCaseDataLocalLoader : IUseCaseDataLocalLoader
    {
        readonly ILocalRawDisplayTemplateRepository _localRawDisplayTemplateRepository;
        readonly ILocalRawPredefinedMetadataTemplateRepository _localRawPredefinedMetadataTemplateRepository;
        readonly ILocalScorerManifestRepository _localScorerManifestRepository;
        readonly ILocalUseCaseRepository _localUseCaseRepository;
        readonly ILocalUseCasePictureRepository _localUseCasePictureRepository;
        readonly IManifestDecryptor _manifestDecryptor;
        readonly IPredefinedMetadataTemplateParser _predefinedMetadataTemplateParser;
        readonly IRawDisplayTemplatesParser _rawDisplayTemplatesParser;

        public UseCaseDataLocalLoader(
            ILocalRawDisplayTemplateRepository localRawDisplayTemplateRepository,
            ILocalRawPredefinedMetadataTemplateRepository localRawPredefinedMetadataTemplateRepository,
            ILocalScorerManifestRepository localScorerManifestRepository,
            ILocalUseCaseRepository localUseCaseRepository,
            ILocalUseCasePictureRepository localUseCasePictureRepository,
            IManifestDecryptor manifestDecryptor,
            IPredefinedMetadataTemplateParser predefinedMetadataTemplateParser,
            IRawDisplayTemplatesParser rawDisplayTemplatesParser
        )
        {
            // Every dependency is checked here, so a missing one fails when the loader is built
            // and not later inside Load.
            Preconditions.ThrowIfNull(localRawDisplayTemplateRepository, nameof(localRawDisplayTemplateRepository));
            Preconditions.ThrowIfNull(localRawPredefinedMetadataTemplateRepository, nameof(localRawPredefinedMetadataTemplateRepository));
            Preconditions.ThrowIfNull(localUseCaseRepository, nameof(localUseCaseRepository));
            Preconditions.ThrowIfNull(localScorerManifestRepository, nameof(localScorerManifestRepository));
            Preconditions.ThrowIfNull(localUseCasePictureRepository, nameof(localUseCasePictureRepository));
            Preconditions.ThrowIfNull(manifestDecryptor, nameof(manifestDecryptor));
            Preconditions.ThrowIfNull(predefinedMetadataTemplateParser, nameof(predefinedMetadataTemplateParser));
            Preconditions.ThrowIfNull(rawDisplayTemplatesParser, nameof(rawDisplayTemplatesParser));

            _localRawDisplayTemplateRepository = localRawDisplayTemplateRepository;
            _localRawPredefinedMetadataTemplateRepository = localRawPredefinedMetadataTemplateRepository;
            _localScorerManifestRepository = localScorerManifestRepository;
            _localUseCaseRepository = localUseCaseRepository;
            _localUseCasePictureRepository = localUseCasePictureRepository;
            _manifestDecryptor = manifestDecryptor;
            _predefinedMetadataTemplateParser = predefinedMetadataTemplateParser;
            _rawDisplayTemplatesParser = rawDisplayTemplatesParser;
        }

        public async Task<UseCaseDataLocalLoadingResult> Load(UseCaseDataLoadingContext context)
        {
            // This must run first, because pictures, metadata templates and scorer manifests are
            // all taken from this list.
            var useCases = GetUseCases(context.Spectrometer, context.User);
            var pictureFilePaths = GetPictureFilePaths(useCases, context.User);
            var displayTemplates = GetDisplayTemplates();
            var predefinedMetadataTemplates = GetPredefinedMetadataTemplates(useCases);
            // This is the only awaited step. The earlier steps finish before it starts, and an
            // exception from any step surfaces through the returned task.
            var scorerManifests = await GetScorerManifests(useCases, context.BackendRegion);
            var data = new UseCaseData(useCases, pictureFilePaths, displayTemplates, predefinedMetadataTemplates, scorerManifests);
            return new UseCaseDataLocalLoadingResult(context, data);
        }

        List<UC> GetUseCases(Spectrometer spectrometer, User user)
        {
            // A null spectrometer selects the repository's unscoped read and ignores the user.
            // Otherwise the read is scoped by spectrometer and user.
            // UseCaseDataLocalStorer.StoreUseCases branches the same way when writing.
            if (spectrometer != null)
            {
                return _localUseCaseRepository.ReadUseCases(spectrometer, user);
            }
            else
            {
                return _localUseCaseRepository.ReadUseCases();
            }
        }

        /// <summary>
        /// Maps a picture blob reference to its local file path. Use cases with no reference, or
        /// whose picture is not stored, get no entry, so a missing key means no local picture. Use
        /// cases that share a reference write the same entry through the indexer and do not throw.
        /// </summary>
        Dictionary<string, FilePath> GetPictureFilePaths(List<UC> useCases, User user)
        {
            var pictureFilePaths = new Dictionary<string, FilePath>();

            foreach (var useCase in useCases)
            {
                if (useCase.PictureBlobReference == null) continue;

                if (_localUseCasePictureRepository.IsUseCasePictureStored(useCase, out var filePath, user))
                {
                    pictureFilePaths[useCase.PictureBlobReference] = filePath;
                }
            }

            return pictureFilePaths;
        }

        Dictionary<string, DT> GetDisplayTemplates()
        {
            var rawDisplayTemplates = _localRawDisplayTemplateRepository.Read();
            return _rawDisplayTemplatesParser.Parse(rawDisplayTemplates);
        }

        Dictionary<string, IPredefinedMetadataTemplate> GetPredefinedMetadataTemplates(List<UC> useCases)
        {
            // WhereNotNull drops use cases with no template. Repeated identities are not removed,
            // so three use cases sharing one identity read and parse that template three times but
            // produce a single entry.
            var predefinedMetadataTemplateIdentities = useCases.Select(useCase => useCase.PredefinedMetadataTemplateIdentity).WhereNotNull();
            var predefinedMetadataTemplates = new Dictionary<string, IPredefinedMetadataTemplate>();

            foreach (var predefinedMetadataTemplateIdentity in predefinedMetadataTemplateIdentities)
            {
                var rawPredefinedMetadataTemplate = _localRawPredefinedMetadataTemplateRepository.Get(predefinedMetadataTemplateIdentity) ?? throw new Exceptions.Metadata.RawPredefinedMetadataTemplateMissingException();
                var predefinedMetadataTemplate = _predefinedMetadataTemplateParser.Parse(rawPredefinedMetadataTemplate);

                // The entry is keyed by the raw template's own Identity, and the indexer
                // overwrites, so repeated identities never throw.
                predefinedMetadataTemplates[rawPredefinedMetadataTemplate.Identity] = predefinedMetadataTemplate;
            }

            return predefinedMetadataTemplates;
        }

        async Task<Dictionary<IScorerAssociated, ScorerManifest>> GetScorerManifests(List<UC> useCases, BackendRegion backendRegion)
        {
            // Only use cases whose ScorerIsDownloadable equals true are used, and any whose
            // extracted scorer info is null are dropped.
            var scorerInfos = useCases.Where(useCase => useCase.ScorerIsDownloadable == true).Select(useCase => useCase.ExtractScorerInfo()).WhereNotNull();
            var manifests = new Dictionary<IScorerAssociated, ScorerManifest>();

            foreach (var scorerInfo in scorerInfos)
            {
                // A missing stored manifest stops the whole load with
                // CtsScorerManifestMissingException.
                var ctsManifest = _localScorerManifestRepository.ReadCtsScorerManifest(scorerInfo) ?? throw new Exceptions.Scorer.CtsScorerManifestMissingException();
                // Manifests are decrypted one at a time in list order, and each await finishes
                // before the next read.
                var manifest = await _manifestDecryptor.Decrypt(ctsManifest, backendRegion);
                // Add throws when two use cases yield scorer infos that the dictionary treats as
                // equal, unlike the overwriting indexers used elsewhere in this class.
                manifests.Add(scorerInfo, manifest);
            }

            return manifests;
        }
    }
}
