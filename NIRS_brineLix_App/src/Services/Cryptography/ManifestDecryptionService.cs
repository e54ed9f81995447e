/*
 * Decrypts a scorer manifest stored as two concatenated Base64 parts. The first part is an
 * RSA-encrypted symmetric key; the remainder is the manifest body, encrypted with that key. The
 * key is recovered with the given private key, then the body is decrypted with it and the salt.
 * Any failure, including a null manifest string, is wrapped in ManifestDecryptionException.
 */
using System;
using System.Linq;
using System.Text;
using NIRS_brineLix_App.Exceptions.Cryptography;
using NIRS_brineLix_App.Models.Error;
using NIRS_brineLix_App.Models.Scorer;

namespace NIRS_brineLix_App.Services.Cryptography
{
    public class ManifestDecryptionService : IManifestDecryptionService
    {
        /// <summary>
        /// This is the Base64 length of one RSA-2048 ciphertext: 256 bytes need ceil(256 / 3) = 86
        /// groups of 4 characters, which is 344.
        /// </summary>
        private const int SymmetricKeyLength = 344;
        private readonly ICryptographyService _cryptographyService;
             
        public ManifestDecryptionService(ICryptographyService cryptographyService)
        {
            Preconditions.ThrowIfNull(cryptographyService, nameof(cryptographyService));

            _cryptographyService = cryptographyService;
        }

        public ScorerManifest Decrypt(CtsScorerManifest ctsScorerManifest, System.Security.Cryptography.RSAParameters privateKey, string salt)
        {
            Preconditions.ThrowIfNull(ctsScorerManifest, nameof(ctsScorerManifest));
            Preconditions.ThrowIfNull(salt, nameof(salt));

            try
            {
                var manifestAsByteArray = Encoding.UTF8.GetBytes(ctsScorerManifest.Manifest);

                // The split counts UTF-8 bytes, but Base64 is pure ASCII, so 344 bytes is also
                // exactly 344 characters.
                var encodedSymmetricKey = Encoding.UTF8.GetString(manifestAsByteArray.Take(SymmetricKeyLength).ToArray());
                var encodedManifest = Encoding.UTF8.GetString(manifestAsByteArray.Skip(SymmetricKeyLength).ToArray());

                var symmetricKey = _cryptographyService.DecryptAsym(encodedSymmetricKey, privateKey);

                // The decrypted key string serves as the password for key derivation, so it must
                // round-trip exactly as it was encrypted.
                var decryptedManifest = _cryptographyService.DecryptSym(encodedManifest, symmetricKey, salt);

                return new ScorerManifest(ctsScorerManifest.ScorerIdentity, ctsScorerManifest.BuildId, decryptedManifest);
            }
            catch (Exception e)
            {
                throw new ManifestDecryptionException(ErrorIdentifier.APP5202_Scorer_ScorerManifestDecryption, e);
            }
        }
    }
}
