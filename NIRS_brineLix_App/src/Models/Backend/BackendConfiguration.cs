using System;
using Newtonsoft.Json;
using NIRS_brineLix_App.Models.Authentication;
using NIRS_brineLix_App.Models.Contact;

namespace NIRS_brineLix_App.Models.Backend {
public class BackendConfiguration {

    [JsonConstructor]
    public BackendConfiguration(
        BackendStage stage,
        string salt,
        string domain,
        AuthenticationConfiguration authenticationConfiguration,
        AuthenticationOptions authenticationOptions,
        ContactInfo contactInfo) {
        Preconditions.ThrowIfStringIsNullOrWhiteSpace(salt, nameof(salt));
        Preconditions.ThrowIfStringIsNullOrWhiteSpace(domain, nameof(domain));
        Preconditions.ThrowIfNull(authenticationConfiguration, nameof(authenticationConfiguration));
        Preconditions.ThrowIfNull(authenticationOptions, nameof(authenticationOptions));
        Preconditions.ThrowIfNull(contactInfo, nameof(contactInfo));
        Stage = stage;
        Salt = salt;
        BaseUri = new Uri("https://" + domain);
        // The trailing slashes on "api/" and "resources/" matter. Without them, relative paths
        // resolved later replace the last segment instead of being appended under it.
        ApiUri = new Uri(BaseUri, "api/");
        ResourcesUri = new Uri(BaseUri, "resources/");
        AuthenticationConfiguration = authenticationConfiguration;
        AuthenticationOptions = authenticationOptions;
        ContactInfo = contactInfo;
    }

    public BackendStage Stage { get; }

    public string Salt { get; }

    public Uri BaseUri { get; }

    public Uri ApiUri { get; }

    public Uri ResourcesUri { get; }

    public AuthenticationConfiguration AuthenticationConfiguration { get; }

    public AuthenticationOptions AuthenticationOptions { get; }

    public ContactInfo ContactInfo { get; }
}
}
