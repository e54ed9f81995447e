/*
 * Turns an encrypted scorer manifest into a usable ScorerManifest for a given backend region. It
 * looks up the private key stored at app registration for that region and the salt from the
 * region's backend configuration. It then passes both, with the manifest, to the decryption
 * service, which does the actual decryption synchronously.
 */
using System;
using System.Threading.Tasks;
using NIRS_brineLix_App.Models.Backend;
using NIRS_brineLix_App.Models.Scorer;
using NIRS_brineLix_App.Repositories.AppRegistration;
using NIRS_brineLix_App.Repositories.BackendSettings;
using NIRS_brineLix_App.Services.Cryptography;

namespace NIRS_brineLix_App.UX.Helpers.Cryptography
{
    public class ManifestDecryptor : IManifestDecryptor
    {
        private readonly IAppRegistrationRepository _appRegistrationRepository;
        private readonly IBackendSettingsRepository _backendSettingsRepository;
        private readonly IManifestDecryptionService _manifestDecryptionService;

        public ManifestDecryptor(IAppRegistrationRepository appRegistrationRepository, IBackendSettingsRepository backendSettingsRepository, IManifestDecryptionService manifestDecryptionService)
        {
            Preconditions.ThrowIfNull(appRegistrationRepository, nameof(appRegistrationRepository));
            Preconditions.ThrowIfNull(backendSettingsRepository, nameof(backendSettingsRepository));
            Preconditions.ThrowIfNull(manifestDecryptionService, nameof(manifestDecryptionService));

            _appRegistrationRepository = appRegistrationRepository;
            _backendSettingsRepository = backendSettingsRepository;
            _manifestDecryptionService = manifestDecryptionService;
        }

        public async Task<ScorerManifest> Decrypt(CtsScorerManifest ctsScorerManifest, BackendRegion backendRegion)
        {
            Preconditions.ThrowIfNull(ctsScorerManifest, nameof(ctsScorerManifest));
            Preconditions.ThrowIfNull(backendRegion, nameof(backendRegion));

            // Key and salt are both looked up by the given region, so the region chosen determines
            // the values used. Exceptions from either lookup or from the decryption are not caught
            // here.
            var privateKey = await _appRegistrationRepository.GetPrivateKey(backendRegion);
            var saltForKeyDerivation = backendRegion.GetConfiguration(_backendSettingsRepository).Salt;
            return _manifestDecryptionService.Decrypt(ctsScorerManifest, privateKey, saltForKeyDerivation);
        }
    }
}
