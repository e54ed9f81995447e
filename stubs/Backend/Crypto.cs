// Stands in for the app's backend: encrypts values for one registered app, the way NIRS_brineLix_App's decryption services read them.
using System;
using System.Collections.Generic;
using Microsoft.AspNetCore.Http;
using System.Security.Cryptography;
using System.Text;
using Newtonsoft.Json.Linq;

namespace NIRSbrineLix.Backend
{
    public class Crypto
    {
        private readonly Dictionary<string, string> _salts;

        public Crypto(Dictionary<string, string> salts) => _salts = salts;

        /// <summary>The Salt of the region whose ClientId the request's token was issued for ("aud").</summary>
        public string Salt(HttpContext context) => _salts.GetValueOrDefault((string)Auth.Claims(context)["aud"] ?? "") ?? _salts[""];

        /// <summary>TokenDecryptionService: RSA (PKCS#1) to the app's public key, then AES from the password and the Salt.</summary>
        public static string ForApp(string value, RSAParameters publicKey, string password, string salt) => Aes(Rsa(value, publicKey), password, salt);

        /// <summary>ManifestDecryptionService: 344 characters of RSA-wrapped key string, then the text AES-encrypted with it.</summary>
        public static string Manifest(string text, RSAParameters publicKey, string salt)
        {
            var key = Convert.ToBase64String(RandomNumberGenerator.GetBytes(32));
            return Rsa(key, publicKey) + Aes(text, key, salt);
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

        private static string Aes(string value, string password, string salt)
        {
            var keyAndIv = Rfc2898DeriveBytes.Pbkdf2(password, Encoding.UTF8.GetBytes(salt), 1000, HashAlgorithmName.SHA1, 48);
            using var aes = System.Security.Cryptography.Aes.Create();
            aes.Key = keyAndIv[..32];
            aes.IV = keyAndIv[32..];
            var plain = Encoding.UTF8.GetBytes(value);
            return Convert.ToBase64String(aes.CreateEncryptor().TransformFinalBlock(plain, 0, plain.Length));
        }
    }
}
