/*
 * Exports the provider's RSA key parameters: false gives only the modulus and exponent, and true
 * also includes the private components.
 */
using System.Security.Cryptography;

namespace NIRS_brineLix_App.Extensions
{
    public static class RSACryptoServiceProviderExtensions
    {
        public static RSAParameters GetPublicKey(this RSACryptoServiceProvider @this)
        {
            Preconditions.ThrowIfNull(@this, nameof(@this));

            return @this.ExportParameters(false);
        }

        public static RSAParameters GetPrivateKey(this RSACryptoServiceProvider @this)
        {
            Preconditions.ThrowIfNull(@this, nameof(@this));

            // The provider must hold a private key; otherwise ExportParameters(true) throws a
            // CryptographicException.
            return @this.ExportParameters(true);
        }
    }
}
