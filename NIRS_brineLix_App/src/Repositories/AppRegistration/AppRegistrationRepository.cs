/*
 * Keeps one app registration per backend region in secure storage: an app identity GUID, a public
 * key and a private key. Each is serialized to its own entry, whose key is built by inserting the
 * region identifier into a base key. Writes go through Set and reads go through GetNullable, which
 * returns null for an absent entry; GetNonNullable turns that absence into
 * AppRegistrationNotAvailableException for the public getters. The private key is written through
 * the nested SerializableRSAParameters wrapper and read back through it by GetPrivateKey.
 */
using System;
using System.Threading.Tasks;
using NIRS_brineLix_App.Exceptions.AppRegistration;
using NIRS_brineLix_App.Models.Backend;
using NIRS_brineLix_App.Services.SecureStorage;
using NIRS_brineLix_App.Services.Serialization;
using System.Security.Cryptography;

namespace NIRS_brineLix_App.Repositories.AppRegistration
{
    public class AppRegistrationRepository : IAppRegistrationRepository
    {
        private readonly ISecureStorage _secureStorage;
        private readonly ISerializationService _serializationService;

        public AppRegistrationRepository(ISecureStorage secureStorage, ISerializationService serializationService)
        {
            Preconditions.ThrowIfNull(secureStorage, nameof(secureStorage));
            Preconditions.ThrowIfNull(serializationService, nameof(serializationService));

            _secureStorage = secureStorage;
            _serializationService = serializationService;
        }

        public async Task<bool> AppRegistrationExists(BackendRegion backendRegion)
        {
            // The three loads start together and run concurrently; WhenAll waits for all of them,
            // so the awaits below only collect finished results.
            var appIdentityTask = GetNullable<Guid>(backendRegion, "{0}_AppRegistration_AppIdentity");
            var publicKeyTask = GetNullable<RSAParameters>(backendRegion, "{0}_AppRegistration_PublicKey");
            var privateKeyTask = GetNullable<RSAParameters>(backendRegion, "{0}_AppRegistration_PrivateKey");

            await Task.WhenAll(appIdentityTask, publicKeyTask, privateKeyTask);

            var appIdentity = await appIdentityTask;
            var publicKey = await publicKeyTask;
            var privateKey = await privateKeyTask;

            // A registration counts as present only when all three entries exist; any single
            // missing entry gives false.
            return appIdentity != null && publicKey != null && privateKey != null;
        }

        private async Task<TResult?> GetNullable<TResult>(BackendRegion backendRegion, string baseKey) where TResult : struct
        {
            // A null load result returns null without deserializing; any other value is
            // deserialized as TResult.
            var serializedValue = await _secureStorage.Load(GetKey(baseKey, backendRegion));

            if (serializedValue == null)
            {
                return null;
            }

            return _serializationService.Deserialize<TResult>(serializedValue);
        }

        public async Task SetAppRegistration(BackendRegion backendRegion, AppRegistrationWithPrivateKey appRegistration)
        {
            // The three entries are written one after another, so a failure part-way through
            // leaves the earlier entries stored.
            await Set(appRegistration.AppIdentity, backendRegion, "{0}_AppRegistration_AppIdentity");
            await Set(appRegistration.PublicKey, backendRegion, "{0}_AppRegistration_PublicKey");

            // The private key is wrapped so that its fields reach the serializer as properties.
            await Set(new SerializableRSAParameters(appRegistration.PrivateKey), backendRegion,
                "{0}_AppRegistration_PrivateKey");
        }

        private Task Set<TValue>(TValue value, BackendRegion backendRegion, string baseKey)
        {
            var serializedValue = _serializationService.Serialize(value);

            return _secureStorage.Store(GetKey(baseKey, backendRegion), serializedValue);
        }

        public Task<Guid> GetAppIdentity(BackendRegion backendRegion)
        {
            return GetNonNullable<Guid>(backendRegion, "{0}_AppRegistration_AppIdentity");
        }

        public Task<RSAParameters> GetPublicKey(BackendRegion backendRegion)
        {
            return GetNonNullable<RSAParameters>(backendRegion, "{0}_AppRegistration_PublicKey");
        }

        public async Task<RSAParameters> GetPrivateKey(BackendRegion backendRegion)
        {
            var serializableParameters = await
                GetNonNullable<SerializableRSAParameters>(backendRegion, "{0}_AppRegistration_PrivateKey");

            return serializableParameters.ToRSAParameters();
        }

        private async Task<TResult> GetNonNullable<TResult>(BackendRegion backendRegion, string baseKey) where TResult : struct
        {
            var value = await GetNullable<TResult>(backendRegion, baseKey);

            // A missing entry throws rather than returning a default Guid or an empty key.
            if (value == null)
            {
                throw new AppRegistrationNotAvailableException();
            }

            // GetValueOrDefault returns the stored value here, since null was already turned into
            // an exception.
            return value.GetValueOrDefault();
        }

        /// <summary>
        /// Removes each of the three entries for the region, using the same keys as the writes.
        /// </summary>
        public void RemoveAppRegistration(BackendRegion backendRegion)
        {
            _secureStorage.Remove(GetKey("{0}_AppRegistration_AppIdentity", backendRegion));
            _secureStorage.Remove(GetKey("{0}_AppRegistration_PublicKey", backendRegion));
            _secureStorage.Remove(GetKey("{0}_AppRegistration_PrivateKey", backendRegion));
        }

        private static string GetKey(string baseKey, BackendRegion backendRegion)
        {
            // The region identifier replaces {0}; for identifier "R1" the identity key becomes
            // "R1_AppRegistration_AppIdentity".
            return string.Format(baseKey, backendRegion.Identifier);
        }

        /// <summary>
        /// Mutable wrapper that holds an RSAParameters value and mirrors its eight key components
        /// as get/set properties, which read and write the wrapped value directly.
        /// </summary>
        private struct SerializableRSAParameters
        {
            private RSAParameters _rsaParameters;

            public SerializableRSAParameters(RSAParameters rsaParameters)
            {
                _rsaParameters = rsaParameters;
            }

            public byte[]? D
            {
                get => _rsaParameters.D;
                set => _rsaParameters.D = value;
            }

            public byte[]? DP
            {
                get => _rsaParameters.DP;
                set => _rsaParameters.DP = value;
            }

            public byte[]? DQ
            {
                get => _rsaParameters.DQ;
                set => _rsaParameters.DQ = value;
            }

            public byte[]? Exponent
            {
                get => _rsaParameters.Exponent;
                set => _rsaParameters.Exponent = value;
            }

            public byte[]? InverseQ
            {
                get => _rsaParameters.InverseQ;
                set => _rsaParameters.InverseQ = value;
            }

            public byte[]? Modulus
            {
                get => _rsaParameters.Modulus;
                set => _rsaParameters.Modulus = value;
            }

            public byte[]? P
            {
                get => _rsaParameters.P;
                set => _rsaParameters.P = value;
            }

            public byte[]? Q
            {
                get => _rsaParameters.Q;
                set => _rsaParameters.Q = value;
            }

            /// <summary>
            /// Returns a copy of the wrapped struct, but the byte arrays inside it are shared, not
            /// copied.
            /// </summary>
            public RSAParameters ToRSAParameters()
            {
                return _rsaParameters;
            }
        }
    }
}
