/*
 * Two init-only flags, both false by default, named for refreshing display templates and
 * predefined metadata templates.
 */
using NIRS_brineLix_App.UX.Services.UseCases.DataLoading;

namespace NIRS_brineLix_App.UX.Models.UseCase
{
    public class UseCaseDataLoadingOptions
    {
        public bool ShouldRefreshDisplayTemplates { get; init; } = false;
        public bool ShouldRefreshPredefinedMetadataTemplates { get; init; } = false;
    }
}
