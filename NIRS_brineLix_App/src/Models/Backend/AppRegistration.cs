using System;
using System.Security.Cryptography;
using Newtonsoft.Json;

namespace NIRS_brineLix_App.Models.Backend {
// Sent to the backend to register the app for authentication
public class AppRegistration {

    /// <summary>
    /// Carries only the identity and public key, so the private key stays out of what is
    /// serialized.
    /// </summary>
    public AppRegistration(Guid appIdentity, RSAParameters publicKey) {
        AppIdentity = appIdentity;
        PublicKey = publicKey;
    }

    [JsonProperty(nameof(AppIdentity))]
    public Guid AppIdentity { get; }

    [JsonProperty(nameof(PublicKey))]
    public RSAParameters PublicKey { get; }
}
}
