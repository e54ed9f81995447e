using System;
using System.Security.Cryptography;
using System.Threading.Tasks;
using NIRS_brineLix_App.Models.Cryptography;
using NIRS_brineLix_App.Services.Cryptography;

namespace NIRS_brineLix_App.Models.Backend {
// Our own representation of an app registration that includes the RSA private key created along with the app registration
public class AppRegistrationWithPrivateKey {

    /// <summary>
    /// Each call makes a fresh key pair and a new random identity, so a registration cannot be
    /// rebuilt later. The result must be kept wherever it has to persist.
    /// </summary>
    public static async Task<AppRegistrationWithPrivateKey> Create() {
        var keyPair = await CryptographyService.CreateKeyPair();
        return new AppRegistrationWithPrivateKey(Guid.NewGuid(), keyPair.PublicKey, keyPair.PrivateKey);
    }

    public AppRegistrationWithPrivateKey(Guid appIdentity, RSAParameters publicKey, RSAParameters privateKey) {
        AppIdentity = appIdentity;
        PublicKey = publicKey;
        PrivateKey = privateKey;
    }

    public Guid AppIdentity { get; }

    public RSAParameters PublicKey { get; }

    public RSAParameters PrivateKey { get; }

    // Sent to the backend; only containing the identity and public key

    public AppRegistration ToAppRegistration() => new AppRegistration(AppIdentity, PublicKey);
}
}
