/*
 * Answers the framework's per-device questions (decryption key, device setup and schema) from the
 * hardware repository, caching results in two dictionaries keyed by hardware identifier. The
 * decryption key is the serial from a decrypted hardware token. Setup and schema both come from
 * one ExternalHardwareInfo record, so a call to either method fills the cache for both. Entries
 * are added on a miss and never removed, so they last as long as this instance, which Dependencies
 * registers through RegisterSingleton.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using NIRS_brineLix_App.Adapter.Framework.Exceptions;
using NIRS_brineLix_App.Adapter.Framework.Extensions;
using NIRS_brineLix_App.Models.Error;
using NIRS_brineLix_App.Models.Hardware;
using NIRS_brineLix_App.Repositories.Hardware;
using NIRS_brineLix_App.Services.Cryptography;
using NIRS_brineLix_Framework.Models.Devices;
using NIRS_brineLix_Framework.Services.Info;

namespace NIRS_brineLix_App.Adapter.Framework.Implementations
{
    public class DeviceInfoService : IDeviceInfoService
    {
        private readonly IHardwareRepository _hardwareRepository;
        private readonly ITokenDecryptionService _tokenDecryptionService;
        /// <summary>
        /// Only the serial is kept, not the whole token; a cache hit skips both the repository read
        /// and the decryption.
        /// </summary>
        private readonly Dictionary<string, string> _serialByHardwareIdentifier = new Dictionary<string, string>();
        private readonly Dictionary<string, ExternalHardwareInfo> _externalHardwareInfoByHardwareIdentifier = new Dictionary<string, ExternalHardwareInfo>();

        public DeviceInfoService(IHardwareRepository hardwareRepository, ITokenDecryptionService tokenDecryptionService)
        {
            Preconditions.ThrowIfNull(hardwareRepository, nameof(hardwareRepository));
            Preconditions.ThrowIfNull(tokenDecryptionService, nameof(tokenDecryptionService));
            _hardwareRepository = hardwareRepository;
            _tokenDecryptionService = tokenDecryptionService;
        }

        public async Task<DeviceDecryptionInformation> GetDecryptionInformationOfDevice(string hardwareIdentifier)
        {
            // Dictionary.TryGetValue throws ArgumentNullException for a null identifier, so
            // callers must pass one.
            if(_serialByHardwareIdentifier.TryGetValue(hardwareIdentifier, out string serial))
            {
                return new DeviceDecryptionInformation
                {
                    Key = serial
                };
            }

            var decryptedToken = await GetAndCacheHardwareToken(hardwareIdentifier);
            return new DeviceDecryptionInformation
            {
                Key = decryptedToken.Serial
            };
        }

        private async Task<HardwareToken> GetAndCacheHardwareToken(string hardwareIdentifier)
        {
            var backendRegionCtsHardwareTokenPair = await _hardwareRepository.ReadBackendRegionCtsHardwareTokenPair(hardwareIdentifier);
            // A missing token pair becomes a FrameworkAdapterException with EncodedTokenNotFound.
            // Nothing is cached in that case, so the next call tries the repository again.
            if (backendRegionCtsHardwareTokenPair == null)
            {
                throw new FrameworkAdapterException(ErrorIdentifier.EncodedTokenNotFound);
            }

            // Decryption uses the backend region stored with the token, and the serial is cached
            // only after decryption succeeds.
            var decryptedToken = await _tokenDecryptionService.Decrypt(backendRegionCtsHardwareTokenPair.CtsHardwareToken, backendRegionCtsHardwareTokenPair.BackendRegion);
            _serialByHardwareIdentifier[hardwareIdentifier] = decryptedToken.Serial;
            return decryptedToken;
        }

        /// <summary>
        /// Not async: the repository read is synchronous, so a missing record throws from this call
        /// directly instead of producing a faulted task.
        /// </summary>
        public Task<DeviceSetup> GetDeviceSetup(string hardwareIdentifier)
        {
            if (_externalHardwareInfoByHardwareIdentifier.TryGetValue(hardwareIdentifier, out var externalHardwareInfo))
            {
                return Task.FromResult(externalHardwareInfo.HardwareSetup.ConvertToDeviceSetup());
            }

            return Task.FromResult(GetAndCacheExternalHardwareInfo(hardwareIdentifier).HardwareSetup.ConvertToDeviceSetup());
        }

        public Task<string> GetSchemaOfDevice(string hardwareIdentifier)
        {
            if (_externalHardwareInfoByHardwareIdentifier.TryGetValue(hardwareIdentifier, out var externalHardwareInfo))
            {
                return Task.FromResult(externalHardwareInfo.SchemaIdentity);
            }

            return Task.FromResult(GetAndCacheExternalHardwareInfo(hardwareIdentifier).SchemaIdentity);
        }

        /// <summary>
        /// A null record throws InvalidExternalHardwareInfoSource and is not cached, so a later
        /// call reads the repository again.
        /// </summary>
        private ExternalHardwareInfo GetAndCacheExternalHardwareInfo(string hardwareIdentifier)
        {
            var externalHardwareInfo = _hardwareRepository.ReadExternalHardwareInfo(hardwareIdentifier);
            if (externalHardwareInfo == null)
            {
                throw new FrameworkAdapterException(ErrorIdentifier.InvalidExternalHardwareInfoSource);
            }

            _externalHardwareInfoByHardwareIdentifier[hardwareIdentifier] = externalHardwareInfo;
            return externalHardwareInfo;
        }
    }
}
