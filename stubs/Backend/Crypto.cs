// Stands in for the app's backend: encrypts values for one registered app, the way 002's decryption services read them.
using System;
using System.Security.Cryptography;
using System.Text;
using Newtonsoft.Json.Linq;

namespace NIRSbrineLix.Backend
{
    public class Crypto
    {
        public Crypto(string salt) => Salt = salt;

        public string Salt { get; }

        /// <summary>TokenDecryptionService: RSA (PKCS#1) to the app's public key, then AES from the password and the Salt.</summary>
        public string ForApp(string value, RSAParameters publicKey, string password) => Aes(Rsa(value, publicKey), password);

        /// <summary>ManifestDecryptionService: 344 characters of RSA-wrapped key string, then the text AES-encrypted with it.</summary>
        public string Manifest(string text, RSAParameters publicKey)
        {
            var key = Convert.ToBase64String(RandomNumberGenerator.GetBytes(32));
            return Rsa(key, publicKey) + Aes(text, key);
        }

        /// <summary>The RSAParameters of a registration as Newtonsoft writes them (Exponent, Modulus in base64).</summary>
        public static RSAParameters PublicKey(JToken json) => new RSAParameters
        {
            Exponent = Convert.FromBase64String((string)json["Exponent"]),
            Modulus = Convert.FromBase64String((string)json["Modulus"])
        };

        private static string Rsa(string value, RSAParameters publicKey)
        {
            using var rsa = RSA.Create();
            rsa.ImportParameters(publicKey);
            return Convert.ToBase64String(rsa.Encrypt(Encoding.UTF8.GetBytes(value), RSAEncryptionPadding.Pkcs1));
        }

        private string Aes(string value, string password)
        {
            var keyAndIv = Rfc2898DeriveBytes.Pbkdf2(password, Encoding.UTF8.GetBytes(Salt), 1000, HashAlgorithmName.SHA1, 48);
            using var aes = System.Security.Cryptography.Aes.Create();
            aes.Key = keyAndIv[..32];
            aes.IV = keyAndIv[32..];
            var plain = Encoding.UTF8.GetBytes(value);
            return Convert.ToBase64String(aes.CreateEncryptor().TransformFinalBlock(plain, 0, plain.Length));
        }
    }
}
