using Newtonsoft.Json;

namespace NIRS_brineLix_App.Models.Authentication {
public class AuthenticationConfiguration {

    [JsonConstructor]
    public AuthenticationConfiguration(string tenant, string azureADB2CHostname, string clientId, string policySignUpSignIn, string apiName, string scopeValue) {
        Preconditions.ThrowIfStringIsNullOrWhiteSpace(tenant, nameof(tenant));
        Preconditions.ThrowIfStringIsNullOrWhiteSpace(azureADB2CHostname, nameof(azureADB2CHostname));
        Preconditions.ThrowIfStringIsNullOrWhiteSpace(clientId, nameof(clientId));
        Preconditions.ThrowIfStringIsNullOrWhiteSpace(policySignUpSignIn, nameof(policySignUpSignIn));
        Preconditions.ThrowIfStringIsNullOrWhiteSpace(apiName, nameof(apiName));
        Preconditions.ThrowIfStringIsNullOrWhiteSpace(scopeValue, nameof(scopeValue));

        Tenant = tenant;
        AzureADB2CHostname = azureADB2CHostname;
        ClientId = clientId;
        PolicySignUpSignIn = policySignUpSignIn;
        AuthorityBase = $"https://{azureADB2CHostname}/tfp/{tenant}/";
        Authority = AuthorityBase + policySignUpSignIn;
        // Follows MSAL's msal{clientId}://auth redirect form.
        RedirectUri = $"msal{clientId}://auth";
        ApiName = apiName;
        ScopeValue = scopeValue;
        Scope = $"https://{tenant}/{apiName}/{scopeValue}";
        Scopes = new[] { Scope };
    }

    public string Tenant { get; }

    public string AzureADB2CHostname { get; }

    public string ClientId { get; }

    public string PolicySignUpSignIn { get; }

    public string AuthorityBase { get; }

    public string Authority { get; }

    public string RedirectUri { get; }

    public string ApiName { get; }

    public string ScopeValue { get; }

    public string Scope { get; }

    public string[] Scopes { get; }
}
}
