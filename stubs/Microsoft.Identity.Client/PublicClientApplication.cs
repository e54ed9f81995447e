// Stand-in for MSAL's IPublicClientApplication (Microsoft.Identity.Client) together with the Azure AD B2C sign-in
// service it would reach. Interactive sign-in asks for the account's e-mail through AccountPrompt (an empty answer
// cancels); tokens are unsigned JWTs (alg "none") naming the account; the account cache is a file in the data folder
// that NIRS_DATA_DIR names, so silent sign-in works on the next start.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Newtonsoft.Json;

namespace Microsoft.Identity.Client
{
    public interface IPublicClientApplication
    {
        bool IsSystemWebViewAvailable { get; }

        Task<IEnumerable<IAccount>> GetAccountsAsync();

        Task<IEnumerable<IAccount>> GetAccountsAsync(string userFlow);

        AcquireTokenSilentParameterBuilder AcquireTokenSilent(IEnumerable<string> scopes, IAccount account);

        AcquireTokenInteractiveParameterBuilder AcquireTokenInteractive(IEnumerable<string> scopes);

        Task RemoveAsync(IAccount account);
    }

    public class PublicClientApplication : IPublicClientApplication
    {
        private static readonly TimeSpan TokenLifetime = TimeSpan.FromHours(1);
        private static readonly object Gate = new object();

        /// <summary>Asks the user for the account (an e-mail) to sign in with; the host or a test may replace it.</summary>
        public static Func<string, Task<string>> AccountPrompt { get; set; } = text => Task.Run(() =>
        {
            Console.Write(text);
            return Console.ReadLine();
        });

        private readonly string _clientId;
        private readonly string _host;
        private readonly string _tenant;
        private readonly string _policy;
        private readonly string _cachePath;

        internal PublicClientApplication(string clientId, Uri authority, string redirectUri)
        {
            // B2C authority: https://{host}/tfp/{tenant}/{policy}
            var segments = authority.AbsolutePath.Trim('/').Split('/');
            _clientId = clientId;
            _host = authority.Host;
            _tenant = segments[1];
            _policy = segments[2];
            var dataFolder = Environment.GetEnvironmentVariable("NIRS_DATA_DIR");
            _cachePath = Path.Combine(string.IsNullOrEmpty(dataFolder) ? Path.Combine(Path.GetTempPath(), "nirs-brinelix") : dataFolder,
                "msal", clientId + ".json");
        }

        public bool IsSystemWebViewAvailable => true;

        public Task<IEnumerable<IAccount>> GetAccountsAsync() => Task.FromResult<IEnumerable<IAccount>>(ReadCache());

        public Task<IEnumerable<IAccount>> GetAccountsAsync(string userFlow) =>
            Task.FromResult<IEnumerable<IAccount>>(ReadCache().Where(a => string.Equals(a.Policy, userFlow, StringComparison.OrdinalIgnoreCase)).ToList());

        public AcquireTokenSilentParameterBuilder AcquireTokenSilent(IEnumerable<string> scopes, IAccount account) =>
            new AcquireTokenSilentParameterBuilder(cancellationToken =>
            {
                if (account is null)
                    throw new MsalUiRequiredException("user_null", "No account or login hint was passed to the AcquireTokenSilent call.");
                var cached = ReadCache().FirstOrDefault(a => a.HomeAccountId.Identifier == account.HomeAccountId?.Identifier)
                    ?? throw new MsalUiRequiredException("no_tokens_found", "No refresh token found in the cache.");
                return Task.FromResult(Issue(cached, scopes));
            });

        public AcquireTokenInteractiveParameterBuilder AcquireTokenInteractive(IEnumerable<string> scopes) =>
            new AcquireTokenInteractiveParameterBuilder(async cancellationToken =>
            {
                var answer = await AccountPrompt($"Sign in at {_host} ({_policy}) - account e-mail, empty to cancel: ");
                cancellationToken.ThrowIfCancellationRequested();
                if (string.IsNullOrWhiteSpace(answer))
                    throw new MsalClientException("authentication_canceled", "User canceled authentication.");

                var account = new Account
                {
                    Username = answer.Trim(),
                    ObjectId = ObjectIdOf(answer.Trim()),
                    Tenant = _tenant,
                    Policy = _policy,
                    Environment = _host
                };
                ChangeCache(accounts =>
                {
                    accounts.RemoveAll(a => a.HomeAccountId.Identifier == account.HomeAccountId.Identifier);
                    accounts.Add(account);
                });
                return Issue(account, scopes);
            });

        public Task RemoveAsync(IAccount account)
        {
            ChangeCache(accounts => accounts.RemoveAll(a => a.HomeAccountId.Identifier == account.HomeAccountId?.Identifier));
            return Task.CompletedTask;
        }

        private AuthenticationResult Issue(Account account, IEnumerable<string> scopes)
        {
            var now = DateTimeOffset.UtcNow;
            var expiresOn = now + TokenLifetime;
            var payload = new
            {
                iss = $"https://{_host}/{_tenant}/v2.0/",
                aud = _clientId,
                sub = account.ObjectId,
                oid = account.ObjectId,
                name = account.Username,
                emails = new[] { account.Username },
                tfp = account.Policy,
                scp = string.Join(" ", scopes.Select(s => s.Substring(s.LastIndexOf('/') + 1))),
                iat = now.ToUnixTimeSeconds(),
                nbf = now.ToUnixTimeSeconds(),
                exp = expiresOn.ToUnixTimeSeconds()
            };
            var token = Base64Url(new { alg = "none", typ = "JWT" }) + "." + Base64Url(payload) + ".";
            return new AuthenticationResult(token, expiresOn, account, scopes);
        }

        private static string Base64Url(object value) =>
            Convert.ToBase64String(Encoding.UTF8.GetBytes(JsonConvert.SerializeObject(value)))
                .TrimEnd('=').Replace('+', '-').Replace('/', '_');

        // The same e-mail always names the same user, as a directory would.
        private static string ObjectIdOf(string username)
        {
            using var sha = SHA256.Create();
            return new Guid(sha.ComputeHash(Encoding.UTF8.GetBytes(username.ToLowerInvariant())).Take(16).ToArray()).ToString();
        }

        private List<Account> ReadCache()
        {
            lock (Gate)
                return File.Exists(_cachePath)
                    ? JsonConvert.DeserializeObject<List<Account>>(File.ReadAllText(_cachePath))
                    : new List<Account>();
        }

        private void ChangeCache(Action<List<Account>> change)
        {
            lock (Gate)
            {
                var accounts = ReadCache();
                change(accounts);
                Directory.CreateDirectory(Path.GetDirectoryName(_cachePath));
                File.WriteAllText(_cachePath, JsonConvert.SerializeObject(accounts));
            }
        }

        private class Account : IAccount
        {
            public string Username { get; set; }

            public string ObjectId { get; set; }

            public string Tenant { get; set; }

            public string Policy { get; set; }

            public string Environment { get; set; }

            [JsonIgnore]
            public AccountId HomeAccountId => new AccountId($"{ObjectId}-{Policy}.{Tenant}".ToLowerInvariant(), ObjectId, Tenant);
        }
    }
}
