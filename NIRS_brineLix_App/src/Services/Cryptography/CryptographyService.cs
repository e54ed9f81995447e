/*
 * Provides RSA and AES encryption of strings, taking UTF-8 text in and producing Base64 text out,
 * with the reverse for decryption. Both RSA calls pass false to Encrypt and Decrypt, which selects
 * PKCS#1 v1.5 padding rather than OAEP. The symmetric path derives both the AES key and the IV
 * from the key string and salt with Rfc2898DeriveBytes. The same key and salt therefore always
 * yield the same IV.
 */
using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;
using System.Threading.Tasks;
using NIRS_brineLix_App.Extensions;
using NIRS_brineLix_App.Models.Cryptography;

namespace NIRS_brineLix_App.Services.Cryptography
{
    public class CryptographyService : ICryptographyService
    {
        public const int RSAKeyLength = 2048;
        /// <summary>
        /// 2048 / 8 = 256 modulus bytes, minus 11 bytes of PKCS#1 v1.5 padding overhead, leaves
        /// 245. This is the largest plaintext byte count EncryptAsym can accept.
        /// </summary>
        public const int MaxLengthOfByteArrayForAsymmetricEncryption = RSAKeyLength / 8 - 11;

        /// <summary>
        /// A 32-byte key selects AES-256. The 16-byte IV matches the AES block size.
        /// </summary>
        private const int aesKeyLength = 32;
        private const int aesIvLength = 16;

        private enum CryptoOperation { Decrypt, Encrypt }

        public static Task<AsymmetricCryptographyKeyPair> CreateKeyPair()
        {
            return Task.Run(() => {
                var rsa = new RSACryptoServiceProvider(RSAKeyLength);

                return new AsymmetricCryptographyKeyPair(rsa.GetPublicKey(), rsa.GetPrivateKey());
            });
        }

        public string EncryptAsym(string s, RSAParameters parameters)
        {
            Preconditions.ThrowIfNull(s, nameof(s));

            using var csp = GetRSACryptoServiceProvider(parameters);

            var byteArrayToBeEncrypted = Encoding.UTF8.GetBytes(s);
            // The UTF-8 bytes must fit MaxLengthOfByteArrayForAsymmetricEncryption, or Encrypt
            // throws CryptographicException. Multi-byte characters count more than once toward
            // that limit.
            return Convert.ToBase64String(csp.Encrypt(byteArrayToBeEncrypted, false));
        }

        public string DecryptAsym(string s, RSAParameters parameters)
        {
            Preconditions.ThrowIfNull(s, nameof(s));

            using var csp = GetRSACryptoServiceProvider(parameters);

            var byteArrayToBeDecrypted = Convert.FromBase64String(s);
            // This must use the same padding mode as EncryptAsym, so false is required here as
            // well.
            var byteArrayDecrypted = csp.Decrypt(byteArrayToBeDecrypted, false);
            return Encoding.UTF8.GetString(byteArrayDecrypted);
        }

        private static RSACryptoServiceProvider GetRSACryptoServiceProvider(RSAParameters parameters)
        {
            var rsa = new RSACryptoServiceProvider();

            rsa.ImportParameters(parameters);

            return rsa;
        }

        public string EncryptSym(string s, string key, string salt)
        {
            Preconditions.ThrowIfNull(s, nameof(s));
            Preconditions.ThrowIfNull(key, nameof(key));
            Preconditions.ThrowIfNull(salt, nameof(salt));

            var bytesToBeEncrypted = Encoding.UTF8.GetBytes(s);
            var encryptedBytes = CryptByteArrayWithSymKey(bytesToBeEncrypted, key, salt, CryptoOperation.Encrypt);

            return Convert.ToBase64String(encryptedBytes);
        }

        public string DecryptSym(string s, string key, string salt)
        {
            Preconditions.ThrowIfNull(s, nameof(s));
            Preconditions.ThrowIfNull(key, nameof(key));
            Preconditions.ThrowIfNull(salt, nameof(salt));

            var bytesToBeDecrypted = Convert.FromBase64String(s);
            var decryptedBytes = CryptByteArrayWithSymKey(bytesToBeDecrypted, key, salt, CryptoOperation.Decrypt);

            return Encoding.UTF8.GetString(decryptedBytes);
        }

        private static byte[] CryptByteArrayWithSymKey(byte[] byteArray, string key, string salt, CryptoOperation cryptoOperation)
        {
            var saltByteArray = Encoding.UTF8.GetBytes(salt);

            // This constructor uses 1000 iterations with HMAC-SHA1. It throws if the salt's UTF-8
            // form is shorter than 8 bytes.
            var deriveBytes = new Rfc2898DeriveBytes(key, saltByteArray);

            var aes = Aes.Create();
            // Successive GetBytes calls continue one derived stream: the key is bytes 0–31 and the
            // IV bytes 32–47. Swapping these two lines would change both values and break
            // decryption of existing data.
            aes.Key = deriveBytes.GetBytes(aesKeyLength);
            aes.IV = deriveBytes.GetBytes(aesIvLength);

            var cryptoTransform = cryptoOperation switch
            {
                CryptoOperation.Encrypt => aes.CreateEncryptor(),
                CryptoOperation.Decrypt => aes.CreateDecryptor(),
                _ => throw new ArgumentOutOfRangeException(nameof(cryptoOperation))
            };

            using var memoryStream = new MemoryStream();
            using var cryptoStream = new CryptoStream(memoryStream, cryptoTransform, CryptoStreamMode.Write);

            cryptoStream.Write(byteArray, 0, byteArray.Length);
            cryptoStream.Flush();
            // Close writes the final padded block that Flush does not. It also closes the
            // MemoryStream, but ToArray still works on a closed MemoryStream.
            cryptoStream.Close();

            deriveBytes.Reset();

            return memoryStream.ToArray();
        }
    }
}
