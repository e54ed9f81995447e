// Stand-in for MSAL's PublicClientApplicationBuilder (Microsoft.Identity.Client).
using System;

namespace Microsoft.Identity.Client
{
    public class PublicClientApplicationBuilder
    {
        private readonly string _clientId;
        private string _authority;
        private string _redirectUri;

        private PublicClientApplicationBuilder(string clientId)
        {
            _clientId = clientId;
        }

        public static PublicClientApplicationBuilder Create(string clientId) => new PublicClientApplicationBuilder(clientId);

        public PublicClientApplicationBuilder WithB2CAuthority(string authorityUri)
        {
            _authority = authorityUri;
            return this;
        }

        public PublicClientApplicationBuilder WithRedirectUri(string redirectUri)
        {
            _redirectUri = redirectUri;
            return this;
        }

        // The console prompt needs no parent window.
        public PublicClientApplicationBuilder WithParentActivityOrWindow(Func<object> parentActivityOrWindowFunc) => this;

        public IPublicClientApplication Build() => new PublicClientApplication(_clientId, new Uri(_authority), _redirectUri);
    }
}
