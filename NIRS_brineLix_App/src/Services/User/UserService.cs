using System;
using System.Net;
using System.Threading.Tasks;
using NIRS_brineLix_App.Exceptions.Api;
using NIRS_brineLix_App.Exceptions.Backend;
using NIRS_brineLix_App.Exceptions.User;
using NIRS_brineLix_App.Models.Api;
using NIRS_brineLix_App.Models.Authentication;
using NIRS_brineLix_App.Models.Error;
using NIRS_brineLix_App.Models.User;
using NIRS_brineLix_App.Services.Api;

namespace NIRS_brineLix_App.Services.User
{
    /// <summary>
    /// The signed-in user as the backend knows it (enduser/userManagement). A user the backend does
    /// not know (404) has not registered yet.
    /// </summary>
    public class UserService : IUserService
    {
        private readonly IApiService _apiService;

        public UserService(IApiService apiService)
        {
            Preconditions.ThrowIfNull(apiService, nameof(apiService));

            _apiService = apiService;
        }

        public Task<Models.User.User> GetUserSilently() => GetUser(AuthenticationMode.Silent);

        public Task<Models.User.User> GetUserInteractively() => GetUser(AuthenticationMode.Interactive);

        public Task<Models.User.User> IdentifyUserInteractively() => GetUserInteractively();

        /// <summary>
        /// The token is issued for this app installation; one issued for another user is rejected.
        /// </summary>
        public async Task<CtsUserToken> GetCtsUserToken(Models.User.User user, Guid appIdentity)
        {
            Preconditions.ThrowIfNull(user, nameof(user));

            var uriBuilder = new ApiUriBuilder(ApiConstants.Endpoints.Enduser.UserManagement)
                .AppendPathSegment(ApiConstants.PathSegments.Token)
                .SetQuery(ApiConstants.QueryKeys.AppIdentity, appIdentity);

            var ctsUserToken = await _apiService.Get<CtsUserToken>(uriBuilder, AuthenticationMode.Silent);
            if (ctsUserToken.UserIdentity != user.UserIdentity)
            {
                throw new BackendDataValidationException(ErrorIdentifier.APP4002_User_UserTokenValidation);
            }

            return ctsUserToken;
        }

        public Task DeactivateUser()
        {
            return _apiService.Delete(new ApiUriBuilder(ApiConstants.Endpoints.Enduser.UserManagement), AuthenticationMode.Silent);
        }

        private async Task<Models.User.User> GetUser(AuthenticationMode authenticationMode)
        {
            try
            {
                return await _apiService.Get<Models.User.User>(new ApiUriBuilder(ApiConstants.Endpoints.Enduser.UserManagement), authenticationMode);
            }
            catch (ApiUnsuccessfulResponseException ex) when (ex.Response.Message.StatusCode == HttpStatusCode.NotFound)
            {
                throw new UnregisteredUserException(ex);
            }
        }
    }
}
