/*
 * Encrypts and decrypts strings, either asymmetrically with RSA key parameters or symmetrically
 * with a key and a salt; every method takes a string and returns a string.
 */
using System.Security.Cryptography;

namespace NIRS_brineLix_App.Services.Cryptography {
    public interface ICryptographyService {
        string EncryptAsym(string s, RSAParameters publicKey);

        string DecryptAsym(string s, RSAParameters privateKey);

        string EncryptSym(string s, string key, string salt);

        string DecryptSym(string s, string key, string salt);
    }
}
