using System.Security.Cryptography;

namespace NIRS_brineLix_App.Models.Cryptography
{
    /// <summary>
    /// An RSA key pair: the public half is shared with the backend, the private half stays on the phone.
    /// </summary>
    public class AsymmetricCryptographyKeyPair
    {
        public AsymmetricCryptographyKeyPair(RSAParameters publicKey, RSAParameters privateKey)
        {
            PublicKey = publicKey;
            PrivateKey = privateKey;
        }

        public RSAParameters PublicKey { get; }

        public RSAParameters PrivateKey { get; }
    }
}
