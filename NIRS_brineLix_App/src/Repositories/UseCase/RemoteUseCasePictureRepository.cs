/*
 * Downloads one use case picture from the API at enduser/useCase/picture/ followed by the
 * picture's blob reference. The downloaded data is wrapped together with that same reference, so
 * the local picture repository can cache it under the key it later looks up. The use case must
 * carry a non-null PictureBlobReference; otherwise the precondition throws before any request is
 * made.
 */
using System.Threading.Tasks;
using NIRS_brineLix_App.Models.Api;
using NIRS_brineLix_App.Models.Authentication;
using NIRS_brineLix_App.Models.UseCase;
using NIRS_brineLix_App.Services.Api;
using System;

namespace NIRS_brineLix_App.Repositories.UseCase
{
    using UseCase = NIRS_brineLix_App.Models.UseCase.UseCase;

    public class RemoteUseCasePictureRepository : IRemoteUseCasePictureRepository
    {
        private readonly IApiService _apiService;

        public RemoteUseCasePictureRepository(IApiService apiService)
        {
            Preconditions.ThrowIfNull(apiService, nameof(apiService));

            _apiService = apiService;
        }

        public async Task<UseCasePicture> GetUseCasePicture(UseCase useCase)
        {
            Preconditions.ThrowIfNull(useCase, nameof(useCase));
            Preconditions.ThrowIfPropertyIsNull(useCase.PictureBlobReference, nameof(useCase.PictureBlobReference), nameof(useCase));

            ApiUriBuilder uriBuilder = new ApiUriBuilder("enduser/useCase")
                .AppendPathSegment("picture")
                .AppendPathSegment(useCase.PictureBlobReference!);

            // Uses silent authentication and leaves the last two arguments at their defaults.
            var apiResult = await _apiService.Get(uriBuilder, AuthenticationMode.Silent, default, default);

            // The blob reference is reused from the use case, which keeps the picture's key
            // identical to what IsUseCasePictureStored checks.
            return new UseCasePicture(useCase.PictureBlobReference!, apiResult);
        }
    }
}
