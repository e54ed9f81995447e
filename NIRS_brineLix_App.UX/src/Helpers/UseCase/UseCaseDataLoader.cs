/*
 * Loads the data a use-case screen needs. It fetches the use-case list first, then resolves
 * pictures, display templates, predefined metadata templates and scorer manifests concurrently,
 * reusing entries from an earlier load where it can. Pictures and scorer manifests are looked up
 * in the previous data, then in local storage, then in the remote repository. Templates come from
 * the remote side unless the options allow reuse. Each resolver returns what it ended up with, and
 * three of them also return the raw items they fetched in this run. CreateResult splits these into
 * a UseCaseData and a UseCaseDataLoadingAdditions.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using NIRS_brineLix_App.Models.DisplayTemplate;
using NIRS_brineLix_App.Models.DisplayTemplate.Raw;
using NIRS_brineLix_App.Models.FileSystem;
using NIRS_brineLix_App.Models.Metadata.Predefined;
using NIRS_brineLix_App.Models.Metadata.Predefined.Raw;
using NIRS_brineLix_App.Models.Scorer;
using NIRS_brineLix_App.Models.UseCase;
using NIRS_brineLix_App.Parsers.Metadata;
using NIRS_brineLix_App.Repositories.DisplayTemplate;
using NIRS_brineLix_App.Repositories.Metadata;
using NIRS_brineLix_App.Repositories.Scorer;
using NIRS_brineLix_App.Repositories.UseCase;
using NIRS_brineLix_App.UX.Helpers.Cryptography;
using NIRS_brineLix_App.UX.Helpers.DisplayTemplate;
using NIRS_brineLix_App.UX.Helpers.Exception;
using NIRS_brineLix_App.UX.Models.UseCase;

namespace NIRS_brineLix_App.UX.Helpers.UseCase
{
    public class UseCaseDataLoader : IUseCaseDataLoader
    {
        private readonly IExceptionHelper _exceptionHelper;
        private readonly ILocalScorerManifestRepository _localScorerManifestRepository;
        private readonly ILocalUseCasePictureRepository _localUseCasePictureRepository;
        private readonly IPredefinedMetadataTemplateParser _predefinedMetadataTemplateParser;
        private readonly IManifestDecryptor _manifestDecryptor;
        private readonly IRawDisplayTemplatesParser _rawDisplayTemplatesParser;
        private readonly IRemoteDisplayTemplateRepository _remoteDisplayTemplateRepository;
        private readonly IRemoteRawPredefinedMetadataTemplateRepository _remoteRawPredefinedMetadataTemplateRepository;
        private readonly IRemoteScorerManifestRepository _remoteScorerManifestRepository;
        private readonly IRemoteUseCaseRepository _remoteUseCaseRepository;
        private readonly IRemoteUseCasePictureRepository _remoteUseCasePictureRepository;

        public UseCaseDataLoader(
            IExceptionHelper exceptionHelper,
            ILocalScorerManifestRepository localScorerManifestRepository,
            ILocalUseCasePictureRepository localUseCasePictureRepository,
            IManifestDecryptor manifestDecryptor,
            IPredefinedMetadataTemplateParser predefinedMetadataTemplateParser,
            IRawDisplayTemplatesParser rawDisplayTemplatesParser,
            IRemoteDisplayTemplateRepository remoteDisplayTemplateRepository,
            IRemoteRawPredefinedMetadataTemplateRepository remoteRawPredefinedMetadataTemplateRepository,
            IRemoteScorerManifestRepository remoteScorerManifestRepository,
            IRemoteUseCaseRepository remoteUseCaseRepository,
            IRemoteUseCasePictureRepository remoteUseCasePictureRepository)
        {
            // A missing dependency fails here, at construction, instead of as a null dereference
            // partway through a load.
            Preconditions.ThrowIfNull(exceptionHelper, nameof(exceptionHelper));
            Preconditions.ThrowIfNull(localScorerManifestRepository, nameof(localScorerManifestRepository));
            Preconditions.ThrowIfNull(localUseCasePictureRepository, nameof(localUseCasePictureRepository));
            Preconditions.ThrowIfNull(manifestDecryptor, nameof(manifestDecryptor));
            Preconditions.ThrowIfNull(predefinedMetadataTemplateParser, nameof(predefinedMetadataTemplateParser));
            Preconditions.ThrowIfNull(rawDisplayTemplatesParser, nameof(rawDisplayTemplatesParser));
            Preconditions.ThrowIfNull(remoteDisplayTemplateRepository, nameof(remoteDisplayTemplateRepository));
            Preconditions.ThrowIfNull(remoteRawPredefinedMetadataTemplateRepository, nameof(remoteRawPredefinedMetadataTemplateRepository));
            Preconditions.ThrowIfNull(remoteScorerManifestRepository, nameof(remoteScorerManifestRepository));
            Preconditions.ThrowIfNull(remoteUseCaseRepository, nameof(remoteUseCaseRepository));
            Preconditions.ThrowIfNull(remoteUseCasePictureRepository, nameof(remoteUseCasePictureRepository));

            _exceptionHelper = exceptionHelper;
            _localScorerManifestRepository = localScorerManifestRepository;
            _localUseCasePictureRepository = localUseCasePictureRepository;
            _manifestDecryptor = manifestDecryptor;
            _predefinedMetadataTemplateParser = predefinedMetadataTemplateParser;
            _rawDisplayTemplatesParser = rawDisplayTemplatesParser;
            _remoteDisplayTemplateRepository = remoteDisplayTemplateRepository;
            _remoteRawPredefinedMetadataTemplateRepository = remoteRawPredefinedMetadataTemplateRepository;
            _remoteScorerManifestRepository = remoteScorerManifestRepository;
            _remoteUseCaseRepository = remoteUseCaseRepository;
            _remoteUseCasePictureRepository = remoteUseCasePictureRepository;
        }

        /// <summary>
        /// previousData may be null, as on a first load, and then every item is fetched. The
        /// options can force a template refresh even when previous data exists. Pictures and scorer
        /// manifests have no such flag and always reuse previous entries.
        /// </summary>
        public async Task<UseCaseDataLoadingResult> Load(
            UseCaseDataLoadingOptions options, UseCaseDataLoadingContext context, UseCaseData previousData)
        {
            // The use-case list must be awaited before anything else, because the picture,
            // metadata-template and scorer resolvers iterate over it. Display templates do not
            // depend on it but start in the same batch.
            var useCases = await GetUseCases(context);

            // These calls are not awaited here. Each runs until its first await and then yields,
            // so their remote requests overlap instead of running one after another.
            var pictureFilePathsTask = GetPictureFilePaths(useCases, context, previousData);
            var displayTemplatesPairTask = GetDisplayTemplatesPair(options, previousData);
            var predefinedMetadataTemplatesPairTask = GetPredefinedMetadataTemplatesPair(useCases, options, previousData);
            var scorerManifestsPairTask = GetScorerManifestsPair(useCases, context, previousData);

            // If any resolver faults, this await throws and no result is built. Only the picture
            // resolver catches errors itself; the other three let remote and parse failures reach
            // the caller of Load.
            await Task.WhenAll(pictureFilePathsTask, displayTemplatesPairTask, predefinedMetadataTemplatesPairTask, scorerManifestsPairTask);

            // All four tasks have completed by this point, so these awaits only unwrap their
            // values or rethrow.
            return CreateResult(context, useCases,
                await pictureFilePathsTask,
                await displayTemplatesPairTask,
                await predefinedMetadataTemplatesPairTask,
                await scorerManifestsPairTask);
        }

        /// <summary>
        /// When the context names a spectrometer, the list is requested for that device and user.
        /// Otherwise the repository overload that takes only the user is used.
        /// </summary>
        private async Task<List<NIRS_brineLix_App.Models.UseCase.UseCase>> GetUseCases(UseCaseDataLoadingContext context)
        {
            var spectrometer = context.Spectrometer;
            return spectrometer != null
                ? await _remoteUseCaseRepository.GetUseCases(spectrometer, context.User)
                : await _remoteUseCaseRepository.GetUseCases(context.User);
        }

        /// <summary>
        /// Results are keyed by PictureBlobReference, not by use case. Two use cases sharing a
        /// reference end up with one entry, and the indexer overwrites rather than throwing on the
        /// duplicate. Downloads inside the loop run one at a time.
        /// </summary>
        private async Task<Dictionary<string, FilePath>> GetPictureFilePaths(
            List<NIRS_brineLix_App.Models.UseCase.UseCase> useCases, UseCaseDataLoadingContext context, UseCaseData previousData)
        {
            var pictureFilePaths = new Dictionary<string, FilePath>();

            foreach (var useCase in useCases)
            {
                var pictureBlobReference = useCase.PictureBlobReference;
                // Use cases without a picture get no entry, so consumers must tolerate a missing
                // key.
                if (pictureBlobReference == null) continue;

                // A path from the previous load is reused as is, with no local or remote lookup
                // for that reference.
                if (previousData != null && previousData.PictureFilePaths.TryGetValue(pictureBlobReference, out var previousLocation))
                {
                    pictureFilePaths[pictureBlobReference] = previousLocation;
                    continue;
                }

                var filePath = default(FilePath);
                // The local store is checked before any download. When it reports true, the out
                // parameter carries the stored file's path.
                if (_localUseCasePictureRepository.IsUseCasePictureStored(useCase, out filePath, context.User))
                {
                    pictureFilePaths[pictureBlobReference] = filePath;
                }
                else
                {
                    // Only the download and store are guarded. On failure the exception is logged,
                    // the picture is left out of the dictionary, and the loop continues with the
                    // next use case.
                    try
                    {
                        var picture = await _remoteUseCasePictureRepository.GetUseCasePicture(useCase);
                        var newFilePath = _localUseCasePictureRepository.StoreUseCasePicture(picture, context.User);
                        pictureFilePaths[pictureBlobReference] = newFilePath;
                    }
                    catch(System.Exception e)
                    {
                        _exceptionHelper.LogException(e, nameof(GetPictureFilePaths));
                    }
                }
            }

            return pictureFilePaths;
        }

        /// <summary>
        /// Templates are fetched when the options request a refresh or when there is no previous
        /// data. For example, a refresh flag of false with non-null previous data reuses the
        /// previous templates untouched.
        /// </summary>
        private async Task<DisplayTemplatesPair> GetDisplayTemplatesPair(
            UseCaseDataLoadingOptions options, UseCaseData previousData)
        {
            if (options.ShouldRefreshDisplayTemplates || previousData == null)
            {
                // The whole set of display templates comes in one remote call, independent of
                // which use cases were loaded.
                var loadedRawTemplates = await _remoteDisplayTemplateRepository.GetRawDisplayTemplates();
                var loadedTemplates = _rawDisplayTemplatesParser.Parse(loadedRawTemplates);
                return new DisplayTemplatesPair
                {
                    DisplayTemplates = loadedTemplates,
                    LoadedRawDisplayTemplates = loadedRawTemplates
                };
            }
            else
            {
                // The raw list is null, not empty, when nothing was fetched.
                // UseCaseDataLoadingAdditions therefore receives null for display templates on a
                // reuse path.
                return new DisplayTemplatesPair
                {
                    DisplayTemplates = previousData.DisplayTemplates,
                    LoadedRawDisplayTemplates = null
                };
            }
        }

        /// <summary>
        /// Templates are resolved per use case by identity and fetched one at a time. There is no
        /// try/catch, so a failed fetch or parse faults the whole load.
        /// </summary>
        private async Task<PredefinedMetadataTemplatesPair> GetPredefinedMetadataTemplatesPair(
            List<NIRS_brineLix_App.Models.UseCase.UseCase> useCases, UseCaseDataLoadingOptions options, UseCaseData previousData)
        {
            var templates = new Dictionary<string, IPredefinedMetadataTemplate>();
            var loadedRawTemplates = new List<RawPredefinedMetadataTemplate>();

            foreach (var useCase in useCases)
            {
                var identity = useCase.PredefinedMetadataTemplateIdentity;
                // A use case with no template identity contributes nothing to either collection.
                if (identity == null) continue;

                // With the refresh flag off and previous data holding identity "A", "A" is reused
                // without a remote call. With the flag on, the previous lookup is skipped and "A"
                // is fetched again.
                if (!options.ShouldRefreshPredefinedMetadataTemplates && previousData != null &&
                    previousData.PredefinedMetadataTemplates.TryGetValue(identity, out var previousTemplate))
                {
                    templates[identity] = previousTemplate;
                    continue;
                }

                var rawTemplate = await _remoteRawPredefinedMetadataTemplateRepository.GetRawPredefinedMetadataTemplate(identity);
                // Only templates fetched in this run are recorded as raw additions; reused ones
                // are not.
                loadedRawTemplates.Add(rawTemplate);

                var template = _predefinedMetadataTemplateParser.Parse(rawTemplate);
                templates[identity] = template;
            }
            return new PredefinedMetadataTemplatesPair
            {
                PredefinedMetadataTemplates = templates,
                LoadedRawPredefinedMetadataTemplates = loadedRawTemplates
            };
        }

        /// <summary>
        /// Manifests are keyed by the use case's extracted scorer info, so lookups in previous data
        /// depend on that key type's equality.
        /// </summary>
        private async Task<ScorerManifestsPair> GetScorerManifestsPair(
            List<NIRS_brineLix_App.Models.UseCase.UseCase> useCases, UseCaseDataLoadingContext context, UseCaseData previousData)
        {
            var manifests = new Dictionary<IScorerAssociated, ScorerManifest>();
            var loadedCtsManifests = new List<CtsScorerManifest>();

            foreach (var useCase in useCases)
            {
                var scorerInfo = useCase.ExtractScorerInfo();
                // Use cases with no scorer info, or whose scorer is not downloadable, get no
                // manifest.
                if (scorerInfo == null || !scorerInfo.IsDownloadable) continue;

                // Unlike the template resolvers, there is no refresh option here. A manifest
                // present in previous data is always reused, skipping both the read and the
                // decryption.
                if (previousData != null && previousData.ScorerManifests.TryGetValue(scorerInfo, out var previousManifest))
                {
                    manifests[scorerInfo] = previousManifest;
                    continue;
                }

                // The locally stored encrypted manifest is preferred, and null means it is not
                // stored.
                var ctsManifest = _localScorerManifestRepository.ReadCtsScorerManifest(scorerInfo);
                if (ctsManifest == null)
                {
                    // Only manifests downloaded in this run go into the additions list. A manifest
                    // read from local storage is decrypted but not reported as newly loaded.
                    ctsManifest = await _remoteScorerManifestRepository.GetCtsScorerManifest(scorerInfo, context.AppIdentity);
                    loadedCtsManifests.Add(ctsManifest);
                }

                // Every manifest not taken from previous data is decrypted for the context's
                // backend region, whether it came from local storage or from the remote
                // repository.
                var manifest = await _manifestDecryptor.Decrypt(ctsManifest, context.BackendRegion);
                manifests[scorerInfo] = manifest;
            }

            return new ScorerManifestsPair
            {
                ScorerManifests = manifests,
                CtsScorerManifests = loadedCtsManifests
            };
        }

        /// <summary>
        /// Each pair bundles a resolver's resolved collection with the raw items it fetched in this
        /// run, so one task can return both halves.
        /// </summary>
        private struct DisplayTemplatesPair
        {
            internal Dictionary<string, NIRS_brineLix_App.Models.DisplayTemplate.DisplayTemplate> DisplayTemplates;
            internal List<RawDisplayTemplate> LoadedRawDisplayTemplates;
        }

        private struct PredefinedMetadataTemplatesPair
        {
            internal Dictionary<string, IPredefinedMetadataTemplate> PredefinedMetadataTemplates;
            internal List<RawPredefinedMetadataTemplate> LoadedRawPredefinedMetadataTemplates;
        }

        private struct ScorerManifestsPair
        {
            internal Dictionary<IScorerAssociated, ScorerManifest> ScorerManifests;
            internal List<CtsScorerManifest> CtsScorerManifests;
        }

        /// <summary>
        /// The resolved collections form a UseCaseData, the same type Load accepts as previousData.
        /// The raw lists form the additions. The display-template raw list may be null, and the
        /// other two lists are never null but may be empty.
        /// </summary>
        private static UseCaseDataLoadingResult CreateResult(
            UseCaseDataLoadingContext context, List<NIRS_brineLix_App.Models.UseCase.UseCase> useCases,
            Dictionary<string, FilePath> pictureFilePaths, DisplayTemplatesPair displayTemplatesPair,
            PredefinedMetadataTemplatesPair predefinedMetadataTemplatesPair, ScorerManifestsPair scorerManifestsPair)
        {
            return new UseCaseDataLoadingResult(
                context,
                new UseCaseData(
                    useCases,
                    pictureFilePaths,
                    displayTemplatesPair.DisplayTemplates,
                    predefinedMetadataTemplatesPair.PredefinedMetadataTemplates,
                    scorerManifestsPair.ScorerManifests),
                new UseCaseDataLoadingAdditions(
                    displayTemplatesPair.LoadedRawDisplayTemplates,
                    predefinedMetadataTemplatesPair.LoadedRawPredefinedMetadataTemplates,
                    scorerManifestsPair.CtsScorerManifests));
        }
    }
}
