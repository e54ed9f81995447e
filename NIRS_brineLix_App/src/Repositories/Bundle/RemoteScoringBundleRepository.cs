/*
 * Lists and deletes scoring bundles on the backend through the API service. Listing sends a
 * paginated request, in descending order, to the withSpectra path under enduser/nirsScoring,
 * filtered by the use case's identity passed as the model query value. Deletion targets the
 * scoring record's id and treats a 404 response as already done.
 */
using System.Net;
using System.Threading.Tasks;
using NIRS_brineLix_App.Exceptions.Api;
using NIRS_brineLix_App.Models.Api;
using NIRS_brineLix_App.Models.Authentication;
using NIRS_brineLix_App.Models.Bundle;
using NIRS_brineLix_App.Models.Collections;
using NIRS_brineLix_App.Models.Metadata;
using NIRS_brineLix_App.Models.UseCase;
using NIRS_brineLix_App.Services.Api;

namespace NIRS_brineLix_App.Repositories.Bundle
{
    using UseCase = NIRS_brineLix_App.Models.UseCase.UseCase;
    public class RemoteScoringBundleRepository : IRemoteScoringBundleRepository
    {
        private readonly IApiService _apiService;

        public RemoteScoringBundleRepository(IApiService apiService)
        {
            Preconditions.ThrowIfNull(apiService, nameof(apiService));
            _apiService = apiService;
        }

        public async Task<IncompleteList<NirsBundle>> GetBundles(UseCase useCase, Campaign campaign, Sample sample)
        {
            Preconditions.ThrowIfNull(useCase, nameof(useCase));
            
            // Here the use case drives the filter: its UseCaseIdentity becomes the model query
            // parameter, so the use case's null check guards a value that is actually used.
            var uriBuilder = new ApiPaginationUriBuilder("enduser/nirsScoring", SortOrder.Desc)
                    .AppendPathSegment("withSpectra")
                    .SetQuery("model", useCase.UseCaseIdentity)
                ;
            
            return await _apiService.GetMultiple<NirsBundle>(uriBuilder);
        }

        public async Task DeleteBundle(NirsBundle bundle)
        {
            Preconditions.ThrowIfNull(bundle, nameof(bundle));
            // What gets deleted is identified by the scoring id, not a measurement id, so
            // NirsScoring must be set. A bundle that carries only a measurement is rejected here.
            Preconditions.ThrowIfPropertyIsNull(bundle.NirsScoring, nameof(bundle.NirsScoring), nameof(bundle));

            // Only an unsuccessful API response with status 404 is ignored, so deleting the same
            // scoring twice succeeds. Every other error reaches the caller.
            try
            {
                var uriBuilder = new ApiUriBuilder("enduser/nirsScoring").AppendPathSegment("id").AppendPathSegment(bundle.NirsScoring.Id);
                await _apiService.Delete(uriBuilder);
            }
            // If the measurement is not found, we do not have to delete it anymore -> Ignore 404 errors
            catch (ApiUnsuccessfulResponseException e) when (e.Response.Message.StatusCode == HttpStatusCode.NotFound)
            {
                // Ignore
            }
        }
    }
}
