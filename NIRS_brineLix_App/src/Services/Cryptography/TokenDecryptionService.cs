/*
 * Decrypts user and hardware token fields that carry two layers of encryption. The outer layer is
 * symmetric, keyed by the token's own identifier string with the region's salt from backend
 * settings. The inner layer is RSA with the app's private key for that region, fetched only after
 * the symmetric step succeeds. User tokens yield invariant-culture timestamps and hardware tokens
 * yield a serial. Exceptions that are not ErrorException are wrapped with an identifier specific
 * to the token kind.
 */
using System;
using System.Threading.Tasks;
using NIRS_brineLix_App.Exceptions;
using NIRS_brineLix_App.Exceptions.Cryptography;
using NIRS_brineLix_App.Models.Error;
using NIRS_brineLix_App.Models.Backend;
using NIRS_brineLix_App.Models.Hardware;
using NIRS_brineLix_App.Models.User;
using NIRS_brineLix_App.Repositories.AppRegistration;
using NIRS_brineLix_App.Repositories.BackendSettings;
using System.Globalization;

namespace NIRS_brineLix_App.Services.Cryptography
{
    public class TokenDecryptionService : ITokenDecryptionService
    {
        private readonly IAppRegistrationRepository _appRegistrationRepository;
        private readonly IBackendSettingsRepository _backendSettingsRepository;
        private readonly ICryptographyService _cryptographyService;

        public TokenDecryptionService(IAppRegistrationRepository appRegistrationRepository,
            IBackendSettingsRepository backendSettingsRepository,
            ICryptographyService cryptographyService)
        {
            Preconditions.ThrowIfNull(appRegistrationRepository, nameof(appRegistrationRepository));
            Preconditions.ThrowIfNull(backendSettingsRepository, nameof(backendSettingsRepository));
            Preconditions.ThrowIfNull(cryptographyService, nameof(cryptographyService));

            _appRegistrationRepository = appRegistrationRepository;
            _backendSettingsRepository = backendSettingsRepository;
            _cryptographyService = cryptographyService;
        }

        public async Task<UserToken> Decrypt(CtsUserToken ctsUserToken, BackendRegion backendRegion)
        {
            Preconditions.ThrowIfNull(ctsUserToken, nameof(ctsUserToken));
            Preconditions.ThrowIfNull(backendRegion, nameof(backendRegion));

            try
            {
                // The user identity is both the symmetric password and the value returned
                // unencrypted in the result.
                var symmetricKey = ctsUserToken.UserIdentity;
                var salt = backendRegion.GetConfiguration(_backendSettingsRepository).Salt;

                // Layers are removed outermost first. The symmetric result is the Base64 RSA
                // ciphertext that DecryptAsym expects, so the order cannot be swapped.
                var decryptedSymCreatedAt = _cryptographyService.DecryptSym(ctsUserToken.CreatedAt, symmetricKey, salt);
                var decryptedSymExpiresAt = _cryptographyService.DecryptSym(ctsUserToken.ExpiresAt, symmetricKey, salt);

                // The key is awaited only after both symmetric steps, so a malformed outer layer
                // fails before the repository is touched.
                var privateKey = await _appRegistrationRepository.GetPrivateKey(backendRegion);

                var decryptedCreatedAt = _cryptographyService.DecryptAsym(decryptedSymCreatedAt, privateKey);
                var decryptedExpiresAt = _cryptographyService.DecryptAsym(decryptedSymExpiresAt, privateKey);

                // InvariantCulture makes parsing independent of device locale. A text that does
                // not parse throws FormatException, which the catch wraps.
                var createdAt = DateTimeOffset.Parse(decryptedCreatedAt, CultureInfo.InvariantCulture);
                var expiresAt = DateTimeOffset.Parse(decryptedExpiresAt, CultureInfo.InvariantCulture);

                return new UserToken(ctsUserToken.UserIdentity, createdAt, expiresAt);
            }
            catch (Exception e) when (e is not ErrorException)
            {
                // The filter lets ErrorException instances propagate unchanged. Anything else,
                // such as a CryptographicException or FormatException, becomes a
                // TokenDecryptionException.
                throw new TokenDecryptionException(ErrorIdentifier.APP4003_User_UserTokenDecryption, e);
            }
        }

        public async Task<HardwareToken> Decrypt(CtsHardwareToken ctsHardwareToken, BackendRegion backendRegion)
        {
            Preconditions.ThrowIfNull(ctsHardwareToken, nameof(ctsHardwareToken));
            Preconditions.ThrowIfNull(backendRegion, nameof(backendRegion));

            // A null serial skips all decryption and the private-key lookup, and the token is
            // returned with a null serial.
            if (ctsHardwareToken.Serial == null)
            {
                return new HardwareToken(ctsHardwareToken.HardwareIdentifier, ctsHardwareToken.Serial);
            }

            try
            {
                // The hardware identifier plays the same dual role as the user identity: it is the
                // symmetric password and is also returned unencrypted.
                var symmetricKey = ctsHardwareToken.HardwareIdentifier;
                var salt = backendRegion.GetConfiguration(_backendSettingsRepository).Salt;

                var decryptedSymSerial = _cryptographyService.DecryptSym(ctsHardwareToken.Serial, symmetricKey, salt);

                var privateKey = await _appRegistrationRepository.GetPrivateKey(backendRegion);

                var decryptedSerial = _cryptographyService.DecryptAsym(decryptedSymSerial, privateKey);

                return new HardwareToken(ctsHardwareToken.HardwareIdentifier, decryptedSerial);
            }
            catch (Exception e) when (e is not ErrorException)
            {
                // This uses a hardware-specific identifier, so callers can tell which kind of
                // token failed.
                throw new TokenDecryptionException(ErrorIdentifier.APP8003_Hardware_HardwareTokenDecryption, e);
            }
        }
    }
}
