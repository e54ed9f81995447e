/*
 * Two result types for use-case data loading. The local result pairs the loading context with the
 * data, and the full result adds the additions. Every constructor argument is null-checked, so a
 * full result always has context, data and additions.
 */
using NIRS_brineLix_App.Models.Backend;
using NIRS_brineLix_App.Models.DisplayTemplate.Raw;
using NIRS_brineLix_App.Models.Metadata.Predefined.Raw;
using NIRS_brineLix_App.Models.Scorer;
using NIRS_brineLix_App.Models.Spectrometer;
using NIRS_brineLix_App.Models.User;
using NIRS_brineLix_App.Models.UseCase.Raw;

namespace NIRS_brineLix_App.UX.Models.UseCase
{
    /// <summary>
    /// Because this derives from the local result, code that takes UseCaseDataLocalLoadingResult
    /// also accepts a full result.
    /// </summary>
    public class UseCaseDataLoadingResult : UseCaseDataLocalLoadingResult
    {
        public UseCaseDataLoadingResult(UseCaseDataLoadingContext context,
                                        UseCaseData data,
                                        UseCaseDataLoadingAdditions additions) : base(context, data)
        {
            Preconditions.ThrowIfNull(additions, nameof(additions));
            Additions = additions;
        }

        public UseCaseDataLoadingAdditions Additions { get; }
    }

    public class UseCaseDataLocalLoadingResult
    {
        public UseCaseDataLocalLoadingResult(UseCaseDataLoadingContext context, UseCaseData data)
        {
            Preconditions.ThrowIfNull(context, nameof(context));
            Preconditions.ThrowIfNull(data, nameof(data));

            Context = context;
            Data = data;
        }

        public UseCaseDataLoadingContext Context { get; }
        public UseCaseData Data { get; }
    }
}
