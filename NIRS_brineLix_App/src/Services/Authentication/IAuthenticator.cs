/*
 * Supplies access tokens for a settable backend configuration. GetToken takes an authentication
 * mode, and callers can ask whether an account is cached or clear the token cache.
 */
using System.Threading;
using System.Threading.Tasks;
using NIRS_brineLix_App.Models.Authentication;
using NIRS_brineLix_App.Models.Backend;

namespace NIRS_brineLix_App.Services.Authentication
{
    public interface IAuthenticator
    {
        BackendConfiguration BackendConfiguration { get; set; }
        Task<string> GetToken(AuthenticationMode authenticationMode, CancellationToken cancellationToken = default);
        Task<bool> HasCachedAccount();
        Task ClearTokenCache();
    }
}
