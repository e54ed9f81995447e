/*
 * Turns an encrypted scorer manifest into a plain ScorerManifest using an RSA private key and a
 * salt.
 */
using System.Security.Cryptography;
using NIRS_brineLix_App.Models.Scorer;

namespace NIRS_brineLix_App.Services.Cryptography {

    public interface IManifestDecryptionService {
        ScorerManifest Decrypt(CtsScorerManifest ctsScorerManifest, RSAParameters privateKey, string salt);
    }

}
