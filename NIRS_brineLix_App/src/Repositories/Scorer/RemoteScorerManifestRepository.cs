/*
 * Requests a scorer's manifest for a given build and app identity from the backend. Before
 * returning it, the code checks that the response describes the scorer and build that were asked
 * for.
 */
#region

using NIRS_brineLix_App.Exceptions.Backend;
using NIRS_brineLix_App.Models.Api;
using NIRS_brineLix_App.Models.Authentication;
using NIRS_brineLix_App.Models.Error;
using NIRS_brineLix_App.Models.Scorer;
using NIRS_brineLix_App.Services.Api;
using System;
using System.Threading.Tasks;

#endregion

namespace NIRS_brineLix_App.Repositories.Scorer
{
    public class RemoteScorerManifestRepository : IRemoteScorerManifestRepository
    {
        private readonly IApiService _apiService;

        public RemoteScorerManifestRepository(IApiService apiService)
        {
            Preconditions.ThrowIfNull(apiService, nameof(apiService));

            _apiService = apiService;
        }

        public async Task<CtsScorerManifest> GetCtsScorerManifest(ScorerInfo scorerInfo, Guid appIdentity)
        {
            Preconditions.ThrowIfNull(scorerInfo, nameof(scorerInfo));

            // For example, this gives enduser/scoringWebservice/identity/{ScorerIdentity}/manifest
            // with buildId and appIdentity as query values.
            var apiUriBuilder = new ApiUriBuilder("enduser/scoringWebservice").AppendPathSegment("identity")
                .AppendPathSegment(scorerInfo.ScorerIdentity)
                .AppendPathSegment("manifest")
                .SetQuery("buildId", scorerInfo.BuildId)
                .SetQuery("appIdentity", appIdentity);

            // If the returned manifest's scorer identity or build id differs from the request,
            // BackendDataValidationException is thrown with the manifest-validation error id. A
            // mismatched manifest is therefore never returned.
            CtsScorerManifest ctsScorerManifest =
                await _apiService.Get<CtsScorerManifest>(apiUriBuilder, AuthenticationMode.Silent);

            // Response validation:
            // ReSharper disable once ConditionIsAlwaysTrueOrFalse
            if (ctsScorerManifest.ScorerIdentity != scorerInfo.ScorerIdentity ||
                ctsScorerManifest.BuildId != scorerInfo.BuildId)
                throw new BackendDataValidationException(
                    ErrorIdentifier.APP5201_Scorer_ScorerManifestValidation);

            // Only manifests that match the request reach this point, so the local repository's
            // identity-and-build predicate will find them after they are stored.
            return ctsScorerManifest;
        }
    }
}
