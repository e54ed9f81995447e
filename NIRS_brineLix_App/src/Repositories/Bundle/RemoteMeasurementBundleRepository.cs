/*
 * Lists and deletes measurement bundles on the backend through the API service. Listing sends a
 * paginated request, in descending order, to the withSpectra path under enduser/measurement,
 * optionally narrowed by campaign name and sample identifier. Both public delete overloads reduce
 * their argument to a measurement id. They then share one private method that issues the delete
 * and treats a 404 response as success.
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
    public class RemoteMeasurementBundleRepository : IRemoteMeasurementBundleRepository
    {
        private readonly IApiService _apiService;

        public RemoteMeasurementBundleRepository(IApiService apiService)
        {
            Preconditions.ThrowIfNull(apiService, nameof(apiService));
            _apiService = apiService;
        }

        /// <summary>
        /// useCase must not be null, but campaign and sample are optional. Each one left null
        /// simply omits its query filter, so passing both as null lists measurements without
        /// filtering.
        /// </summary>
        public async Task<IncompleteList<NirsBundle>> GetBundles(UseCase useCase, Campaign campaign, Sample sample)
        {
            Preconditions.ThrowIfNull(useCase, nameof(useCase));

            var uriBuilder = new ApiPaginationUriBuilder("enduser/measurement", SortOrder.Desc)
                    .AppendPathSegment("withSpectra")
                ;

            if (campaign != null)
            {
                uriBuilder.SetQuery("campaignName", campaign.Name);
            }
            if (sample != null)
            {
                uriBuilder.SetQuery("sampleIdentifier", sample.Identifier);
            }
            
            return await _apiService.GetMultiple<NirsBundle>(uriBuilder);
        }

        public Task DeleteBundle(NirsBundle bundle)
        {
            Preconditions.ThrowIfNull(bundle, nameof(bundle));
            // The id to delete is read from the nested measurement, so that measurement must be
            // present as well as the bundle itself.
            Preconditions.ThrowIfPropertyIsNull(bundle.NirsMeasurement, nameof(bundle.NirsMeasurement), nameof(bundle));
            
            return DeleteBundle(bundle.NirsMeasurement.Id);
        }

        public Task DeleteBundle(RemoteBundleToDelete bundle)
        {
            Preconditions.ThrowIfNull(bundle, nameof(bundle));

            // This overload takes the measurement id directly, so it needs no nested measurement
            // to be set.
            return DeleteBundle(bundle.MeasurementId);
        }

        /// <summary>
        /// Builds the path from the segments enduser/measurement, id and the number itself, so id
        /// 42 addresses measurement 42. Only an unsuccessful API response with status 404 is
        /// swallowed, which makes a repeated delete complete normally. Any other failure still
        /// propagates to the caller.
        /// </summary>
        private async Task DeleteBundle(int id)
        {
            try
            {
                var uriBuilder = new ApiUriBuilder("enduser/measurement").AppendPathSegment("id").AppendPathSegment(id);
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
