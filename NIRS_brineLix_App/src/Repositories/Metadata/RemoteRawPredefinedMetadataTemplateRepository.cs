/*
 * Fetches the parameter list of one predefined metadata template from the backend. It wraps that
 * list, together with the requested identity, into a RawPredefinedMetadataTemplate. The response
 * body carries only parameters, so the identity comes from the argument.
 */
#region

using Newtonsoft.Json;
using NIRS_brineLix_App.Models.Api;
using NIRS_brineLix_App.Models.Authentication;
using NIRS_brineLix_App.Models.Metadata.Predefined.Raw;
using NIRS_brineLix_App.Services.Api;
using System.Collections.Generic;
using System.Threading.Tasks;

#endregion

namespace NIRS_brineLix_App.Repositories.Metadata
{
    public class RemoteRawPredefinedMetadataTemplateRepository : IRemoteRawPredefinedMetadataTemplateRepository,
        IRawPredefinedMetadataTemplateRepository
    {
        private readonly IApiService _apiService;

        public RemoteRawPredefinedMetadataTemplateRepository(IApiService apiService)
        {
            Preconditions.ThrowIfNull(apiService, nameof(apiService));

            _apiService = apiService;
        }

        public async Task<RawPredefinedMetadataTemplate> GetRawPredefinedMetadataTemplate(string identity)
        {
            // Only null is rejected here. Unlike the local Get, an empty or whitespace identity
            // still reaches the request.
            Preconditions.ThrowIfNull(identity, nameof(identity));

            // For example, the identity "t1" gives the path enduser/parameter/identity/t1.
            var apiUriBuilder = new ApiUriBuilder("enduser/parameter").AppendPathSegment("identity")
                .AppendPathSegment(identity);

            RemoteRawPredefinedMetadataTemplate remoteRawPredefinedMetadataTemplate =
                await _apiService.Get<RemoteRawPredefinedMetadataTemplate>(apiUriBuilder, AuthenticationMode.Silent);

            // The response type is a struct, so the value itself is never null here. Parameters is
            // passed through exactly as it was deserialized.
            return new RawPredefinedMetadataTemplate(identity, remoteRawPredefinedMetadataTemplate.Parameters);
        }

        /// <summary>
        /// Response shape for the parameter endpoint. JsonConstructor lets Newtonsoft fill the
        /// get-only Parameters list.
        /// </summary>
        public struct RemoteRawPredefinedMetadataTemplate
        {
            [JsonConstructor]
            public RemoteRawPredefinedMetadataTemplate(List<RawParameter> parameters)
            {
                Parameters = parameters;
            }

            [JsonProperty("Parameters")] public List<RawParameter> Parameters { get; }
        }
    }
}
