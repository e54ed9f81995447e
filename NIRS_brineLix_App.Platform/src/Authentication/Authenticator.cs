/*
 * Obtains access tokens from an Azure AD B2C tenant through MSAL. Assigning BackendConfiguration
 * builds the MSAL client that the token and cache methods use, so it must be set first. GetToken
 * chooses no token, a silent refresh for a cached account, or interactive sign-in, and turns MSAL
 * and HTTP failures into the app's authentication exceptions.
 */
using Microsoft.Identity.Client;
using NIRS_brineLix_App.Exceptions.Authentication;
using NIRS_brineLix_App.Extensions;
using NIRS_brineLix_App.Models.Authentication;
using NIRS_brineLix_App.Models.Backend;
using NIRS_brineLix_App.Models.Error;
using NIRS_brineLix_App.Services.Authentication;
using System;
using System.Linq;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;
using Xamarin.Essentials;

namespace NIRS_brineLix_App.Platform.Authentication
{
    public class Authenticator : IAuthenticator
    {
        private BackendConfiguration _backendConfiguration;
        private IPublicClientApplication _pca;

        public BackendConfiguration BackendConfiguration
        {
            get => _backendConfiguration;
            set
            {
                _backendConfiguration = value;
                // Null leaves no client at all. Any other value replaces the previous client with
                // one built from its authentication settings.
                _pca =
                    _backendConfiguration is null
                        ? null
                        : PublicClientApplicationBuilder
                            .Create(_backendConfiguration.AuthenticationConfiguration.ClientId)
                            .WithB2CAuthority(_backendConfiguration.AuthenticationConfiguration.Authority)
                            .WithRedirectUri(_backendConfiguration.AuthenticationConfiguration.RedirectUri)
                            .WithPlatformSpecifics()
                            .Build();
            }
        }

        public async Task<string> GetToken(AuthenticationMode authenticationMode, CancellationToken cancellationToken = default)
        {
            Preconditions.ThrowIfNotSet(BackendConfiguration, nameof(BackendConfiguration));

            // None yields an empty string without touching MSAL. An undefined enum value throws
            // ArgumentException, which reaches the caller through the returned task because this
            // is an async method.
            var task = authenticationMode switch
            {
                AuthenticationMode.None => Task.FromResult(""),
                AuthenticationMode.Silent => GetTokenSilently(cancellationToken),
                AuthenticationMode.Interactive => GetTokenInteractively(cancellationToken),
                _ => throw new ArgumentException("Argument is not a member of enum AuthenticationMode",
                    nameof(authenticationMode))
            };

            return await task;
        }

        private async Task<string> GetTokenSilently(CancellationToken cancellationToken)
        {
            try
            {
                // Only accounts for the sign-up/sign-in policy are considered, and the first one
                // is used. With none cached, MSAL rejects the null account with an MsalException,
                // which is converted below.
                var account = (await _pca.GetAccountsAsync(_backendConfiguration.AuthenticationConfiguration.PolicySignUpSignIn)).FirstOrDefault();

                return (await _pca
                    .AcquireTokenSilent(_backendConfiguration.AuthenticationConfiguration.Scopes, account)
                    .ExecuteAsync(cancellationToken))
                    .AccessToken;
            }
            catch (MsalException ex)
            {
               throw ex.ToAuthenticationException();
            }
            catch (HttpRequestException ex)
            {
                throw new AuthenticationRequestException(ex);
            }
        }

        private async Task<string> GetTokenInteractively(CancellationToken cancellationToken)
        {
            // Checked before MSAL is contacted, so a device that cannot show any sign-in page
            // fails early with a specific error identifier.
            ThrowIfInteractiveAuthenticationNotPossible();

            try
            {
                return (await _pca
                    .AcquireTokenInteractive(_backendConfiguration.AuthenticationConfiguration.Scopes)
                    .WithUseEmbeddedWebView(UseEmbeddedWebView())
                    .ExecuteAsync(cancellationToken))
                    .AccessToken;
            }
            catch (MsalException ex)
            {
                throw ex.ToAuthenticationException();
            }
            catch (HttpRequestException ex)
            {
                throw new AuthenticationRequestException(ex);
            }
        }

        private void ThrowIfInteractiveAuthenticationNotPossible()
        {
            // Throws only when both routes are closed. UseEmbeddedWebView false with
            // IsSystemWebViewAvailable false throws, while either one being true passes.
            if (!_backendConfiguration.AuthenticationOptions.UseEmbeddedWebView && !_pca.IsSystemWebViewAvailable)
                throw new InteractiveAuthenticationNotPossibleException(ErrorIdentifier.MobileAlertMessageNoCustomTabsSupport);
        }

        private bool UseEmbeddedWebView()
        {
            return _backendConfiguration.AuthenticationOptions.UseEmbeddedWebView;
        }

        public async Task<bool> HasCachedAccount()
        {
            Preconditions.ThrowIfNotSet(BackendConfiguration, nameof(BackendConfiguration));

            // Unlike the silent path, this asks for accounts of any policy, so an account cached
            // for another policy still counts.
            return (await _pca.GetAccountsAsync()).Any();
        }

        public async Task ClearTokenCache()
        {
            Preconditions.ThrowIfNotSet(BackendConfiguration, nameof(BackendConfiguration));

            var accounts = await _pca.GetAccountsAsync();

            // The account list is read again after each removal, and the loop ends only when a
            // fresh read returns no accounts.
            while (accounts.Any())
            {
                await _pca.RemoveAsync(accounts.First());
                accounts = await _pca.GetAccountsAsync();
            }
        }
    }

    internal static class PublicClientApplicationBuilderExtensions
    {
        public static PublicClientApplicationBuilder WithPlatformSpecifics(this PublicClientApplicationBuilder @this)
        {
            Preconditions.ThrowIfNull(@this, nameof(@this));

            // Passes a callback rather than the activity itself, so sign-in uses whichever
            // activity is current at that time, even if it changed after the client was built.
            return @this.WithParentActivityOrWindow(() => Xamarin.Essentials.Platform.CurrentActivity);
        }
    }
}
