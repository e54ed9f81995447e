using System;
using System.Globalization;
using System.Security.Cryptography;
using System.Threading.Tasks;
using NIRS_brineLix_App.Exceptions.Cryptography;
using NIRS_brineLix_App.Models.Backend;
using NIRS_brineLix_App.Models.Cryptography;
using NIRS_brineLix_App.Models.Error;
using NIRS_brineLix_App.Models.Hardware;
using NIRS_brineLix_App.Models.Scorer;
using NIRS_brineLix_App.Models.User;
using NIRS_brineLix_App.Repositories.AppRegistration;
using NIRS_brineLix_App.Repositories.BackendSettings;
using NIRS_brineLix_App.Services.Cryptography;
using Xunit;

namespace NIRSbrineLix.Tests.App
{
    /// <summary>
    /// The backend encrypts each value with RSA to the app's public key, then with AES keyed by the
    /// user identity or device id and the region's salt; the test does the same with its own keys.
    /// </summary>
    public class DecryptionTests : IAppRegistrationRepository, IBackendSettingsRepository
    {
        private readonly CryptographyService _crypto = new CryptographyService();
        private AsymmetricCryptographyKeyPair _keys;

        public BackendRegion BackendRegion { get; set; }
        public BackendConfiguration ChinaConfiguration => ApiClientTests.Configuration();
        public BackendConfiguration GlobalConfiguration => ApiClientTests.Configuration();
        public Task<bool> AppRegistrationExists(BackendRegion backendRegion) => Task.FromResult(true);
        public Task SetAppRegistration(BackendRegion backendRegion, AppRegistrationWithPrivateKey appRegistration) => Task.CompletedTask;
        public Task<Guid> GetAppIdentity(BackendRegion backendRegion) => Task.FromResult(Guid.Empty);
        public Task<RSAParameters> GetPublicKey(BackendRegion backendRegion) => Task.FromResult(_keys.PublicKey);
        public Task<RSAParameters> GetPrivateKey(BackendRegion backendRegion) => Task.FromResult(_keys.PrivateKey);
        public void RemoveAppRegistration(BackendRegion backendRegion) { }

        private string Encrypt(string value, string password) =>
            _crypto.EncryptSym(_crypto.EncryptAsym(value, _keys.PublicKey), password, GlobalConfiguration.Salt);

        [Fact]
        public async Task User_and_hardware_tokens_decrypt_with_the_app_key_and_bad_ones_fail()
        {
            _keys = await CryptographyService.CreateKeyPair();
            var service = new TokenDecryptionService(this, this, _crypto);
            var createdAt = DateTimeOffset.Now.AddHours(-1);
            var ctsUserToken = new CtsUserToken("user-1",
                Encrypt(createdAt.ToString("o", CultureInfo.InvariantCulture), "user-1"),
                Encrypt(createdAt.AddDays(30).ToString("o", CultureInfo.InvariantCulture), "user-1"));
            var ctsHardwareToken = new CtsHardwareToken("D01-0042", Encrypt("SERIAL-KEY", "D01-0042"));

            var userToken = await service.Decrypt(ctsUserToken, BackendRegion.Global);
            var hardwareToken = await service.Decrypt(ctsHardwareToken, BackendRegion.Global);

            Assert.Equal(createdAt, userToken.CreatedAt);
            Assert.True(userToken.IsInTimeRange());
            Assert.Equal("SERIAL-KEY", hardwareToken.Serial);

            var failure = await Assert.ThrowsAsync<TokenDecryptionException>(() => service.Decrypt(new CtsHardwareToken("D01-0042", "%not base64%"), BackendRegion.Global));
            Assert.Equal(ErrorIdentifier.APP8003_Hardware_HardwareTokenDecryption, failure.Error.ErrorIdentifier);
        }

        [Fact]
        public async Task Manifest_is_a_344_character_wrapped_key_followed_by_the_encrypted_manifest()
        {
            _keys = await CryptographyService.CreateKeyPair();
            var symmetricKey = Guid.NewGuid().ToString();
            var wrappedKey = _crypto.EncryptAsym(symmetricKey, _keys.PublicKey);
            var manifest = wrappedKey + _crypto.EncryptSym("{\"Version\":\"v1\"}", symmetricKey, "salt");

            var decrypted = new ManifestDecryptionService(_crypto).Decrypt(new CtsScorerManifest("scorer", "7", manifest), _keys.PrivateKey, "salt");

            Assert.Equal(344, wrappedKey.Length);
            Assert.Equal("{\"Version\":\"v1\"}", decrypted.Manifest);
            Assert.Throws<ManifestDecryptionException>(() => new ManifestDecryptionService(_crypto).Decrypt(new CtsScorerManifest("scorer", "7", "%" + manifest), _keys.PrivateKey, "salt"));
        }
    }
}
