// Stand-in for MSAL's IAccount, AccountId and AuthenticationResult (Microsoft.Identity.Client).
using System;
using System.Collections.Generic;

namespace Microsoft.Identity.Client
{
    public interface IAccount
    {
        string Username { get; }

        string Environment { get; }

        AccountId HomeAccountId { get; }
    }

    public class AccountId
    {
        public AccountId(string identifier, string objectId, string tenantId)
        {
            Identifier = identifier;
            ObjectId = objectId;
            TenantId = tenantId;
        }

        public string Identifier { get; }

        public string ObjectId { get; }

        public string TenantId { get; }
    }

    public class AuthenticationResult
    {
        public AuthenticationResult(string accessToken, DateTimeOffset expiresOn, IAccount account, IEnumerable<string> scopes)
        {
            AccessToken = accessToken;
            ExpiresOn = expiresOn;
            Account = account;
            Scopes = scopes;
        }

        public string AccessToken { get; }

        public DateTimeOffset ExpiresOn { get; }

        public IAccount Account { get; }

        public IEnumerable<string> Scopes { get; }
    }
}
