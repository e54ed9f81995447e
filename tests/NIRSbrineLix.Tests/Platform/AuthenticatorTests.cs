using System;
using System.Text;
using System.Threading.Tasks;
using Microsoft.Identity.Client;
using NIRS_brineLix_App.Exceptions.Authentication;
using NIRS_brineLix_App.Models.Authentication;
using NIRS_brineLix_App.Models.Backend;
using NIRS_brineLix_App.Models.Contact;
using NIRS_brineLix_App.Models.Error;
using NIRS_brineLix_App.Platform.Authentication;
using Xunit;

namespace NIRSbrineLix.Tests.Platform
{
    public class AuthenticatorTests
    {
        // A client id of its own gives each test an empty account cache.
        private readonly Authenticator _authenticator = new Authenticator
        {
            BackendConfiguration = new BackendConfiguration(BackendStage.Development, "salt", "localhost:5001",
                new AuthenticationConfiguration("tenant", "login.localhost", PlatformData.Unique("client"), "B2C_1_signin", "api", "scope"),
                new AuthenticationOptions(false), new ContactInfo("support@localhost", "https://localhost/", "Local"))
        };

        private static void Answer(string account) => PublicClientApplication.AccountPrompt = _ => Task.FromResult(account);

        private static string Payload(string jwt)
        {
            var part = jwt.Split('.')[1].Replace('-', '+').Replace('_', '/');
            return Encoding.UTF8.GetString(Convert.FromBase64String(part.PadRight(part.Length + (4 - part.Length % 4) % 4, '=')));
        }

        [Fact]
        public async Task SilentSignInWithoutAnAccountAsksForInteraction()
        {
            Assert.False(await _authenticator.HasCachedAccount());
            await Assert.ThrowsAsync<AuthenticationInteractionRequiredException>(() => _authenticator.GetToken(AuthenticationMode.Silent));
            Assert.Equal("", await _authenticator.GetToken(AuthenticationMode.None));
        }

        [Fact]
        public async Task InteractiveSignInCachesTheAccountForSilentSignIn()
        {
            Answer("anna@example.com");
            var token = await _authenticator.GetToken(AuthenticationMode.Interactive);
            Answer(null);

            Assert.Contains("anna@example.com", Payload(token));
            Assert.True(await _authenticator.HasCachedAccount());
            Assert.NotEmpty(await _authenticator.GetToken(AuthenticationMode.Silent));

            await _authenticator.ClearTokenCache();
            Assert.False(await _authenticator.HasCachedAccount());
        }

        [Fact]
        public async Task CancelledSignInReportsTheCancel()
        {
            Answer("");
            var error = await Assert.ThrowsAsync<AuthenticationClientException>(() => _authenticator.GetToken(AuthenticationMode.Interactive));

            Assert.Equal(ErrorIdentifier.APP3101_Authentication_Canceled, error.Error.ErrorIdentifier);
            Assert.False(await _authenticator.HasCachedAccount());
        }
    }
}
