/*
 * Defines the contract for a cache of use cases that publishes its loading progress, the full and
 * compatible use-case lists, and the current use case as observable values, plus per-use-case
 * lookups of pictures, display templates, metadata templates and scorer manifests. Loading
 * outcomes use the nested UseCaseLoading hierarchy: Started, then a Finished value that is either
 * Succeeded or Failed and carries both collections. IUseCaseManager also extends ICache.
 */
using NIRS_brineLix_App.Models.DisplayTemplate;
using NIRS_brineLix_App.Models.FileSystem;
using NIRS_brineLix_App.Models.Metadata.Predefined;
using NIRS_brineLix_App.Models.Observable;
using NIRS_brineLix_App.Models.Scorer;
using NIRS_brineLix_App.Models.UseCase;
using NIRS_brineLix_App.UX.Helpers.User;
using JetBrains.Annotations;
using System;
using System.Collections.Concurrent;
using System.Collections.ObjectModel;
using System.Threading.Tasks;
using NIRS_brineLix_App.UX.Models.UseCase;

namespace NIRS_brineLix_App.UX.Helpers.UseCase
{
    using DisplayTemplate = NIRS_brineLix_App.Models.DisplayTemplate.DisplayTemplate;
    public interface IUseCaseManager : ICache
    {
        /// <summary>
        /// Emits UseCaseLoading values, so subscribers tell the phases apart by checking for
        /// Started, Succeeded or Failed.
        /// </summary>
        IReplayLatestObservable<UseCaseLoading> UseCaseLoadingEvent { get; }

        IObservableState<ReadOnlyCollection<NIRS_brineLix_App.Models.UseCase.UseCase>> AllUseCases { get; }

        IObservableState<ReadOnlyCollection<NIRS_brineLix_App.Models.UseCase.UseCase>> CompatibleUseCases { get; }

        IObservableState<NIRS_brineLix_App.Models.UseCase.UseCase> CurrentUseCase { get; }


        /// <summary>
        /// The options argument is annotated non-null.
        /// </summary>
        Task LoadCompatibleUseCases([NotNull] UseCaseDataLoadingOptions options);

        bool IsUseCaseCompatible([NotNull] NIRS_brineLix_App.Models.UseCase.UseCase useCase);

        /// <summary>
        /// This lookup and the three after it are annotated as possibly returning null, so callers
        /// must handle a missing asset.
        /// </summary>
        [CanBeNull]
        FilePath GetPictureFilePath([NotNull] NIRS_brineLix_App.Models.UseCase.UseCase useCase);

        [CanBeNull]
        DisplayTemplate GetDisplayTemplate([NotNull] NIRS_brineLix_App.Models.UseCase.UseCase useCase);

        [CanBeNull]
        IPredefinedMetadataTemplate GetPredefinedMetadataTemplate([NotNull] NIRS_brineLix_App.Models.UseCase.UseCase useCase);

        [CanBeNull]
        ScorerManifest GetScorerManifest([NotNull] NIRS_brineLix_App.Models.UseCase.UseCase useCase);

        /// <summary>
        /// The annotation allows null here, unlike the other methods that take a use case.
        /// </summary>
        void SetCurrentUseCase([CanBeNull] NIRS_brineLix_App.Models.UseCase.UseCase useCase);


        public abstract class UseCaseLoading
        {
            /// <summary>
            /// The private constructor means only the nested classes can derive, so Started and
            /// Finished (Succeeded or Failed) are the only kinds of loading value.
            /// </summary>
            UseCaseLoading() { }


            public class Started : UseCaseLoading
            {
                public Started() { }
            }

            public abstract class Finished : UseCaseLoading
            {
                /// <summary>
                /// Both collections are required even for a failure, so a Failed value still gives
                /// consumers the lists.
                /// </summary>
                protected Finished([NotNull] ReadOnlyCollection<NIRS_brineLix_App.Models.UseCase.UseCase> allUseCases, [NotNull] ReadOnlyCollection<NIRS_brineLix_App.Models.UseCase.UseCase> compatibleUseCases)
                {
                    Preconditions.ThrowIfNull(allUseCases, nameof(allUseCases));
                    Preconditions.ThrowIfNull(compatibleUseCases, nameof(compatibleUseCases));

                    AllUseCases = allUseCases;
                    CompatibleUseCases = compatibleUseCases;
                }


                public ReadOnlyCollection<NIRS_brineLix_App.Models.UseCase.UseCase> AllUseCases { get; }

                public ReadOnlyCollection<NIRS_brineLix_App.Models.UseCase.UseCase> CompatibleUseCases { get; }
            }

            public class Succeeded : Finished
            {
                public Succeeded(ReadOnlyCollection<NIRS_brineLix_App.Models.UseCase.UseCase> allUseCases, ReadOnlyCollection<NIRS_brineLix_App.Models.UseCase.UseCase> compatibleUseCases)
                    : base(allUseCases, compatibleUseCases) { }
            }

            public class Failed : Finished
            {
                public Failed(ReadOnlyCollection<NIRS_brineLix_App.Models.UseCase.UseCase> allUseCases, ReadOnlyCollection<NIRS_brineLix_App.Models.UseCase.UseCase> compatibleUseCases, [NotNull] System.Exception exception)
                    : base(allUseCases, compatibleUseCases)
                {
                    // This check runs after the base constructor, so null collections are reported
                    // before a null exception.
                    Preconditions.ThrowIfNull(exception, nameof(exception));

                    Exception = exception;
                }


                public System.Exception Exception { get; }
            }
        }
    }
}
