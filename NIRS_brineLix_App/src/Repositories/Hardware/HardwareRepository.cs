/*
 * Persists per-device hardware data in the common LiteDB database and in secure storage. External
 * hardware info and the list of known hardware identifiers live in LiteDB. Each device's
 * backend/token pair is serialized into secure storage under a key built from its hardware
 * identifier. Storing a token pair also records its identifier in LiteDB, so the identifier list
 * names the devices whose tokens can be looked up. Token pairs are written in a private
 * serializable form that keeps only the backend region's identifier, and they are rebuilt into
 * region pairs on read.
 */
#region

using LiteDB;
using Newtonsoft.Json;
using NIRS_brineLix_App.Factories.LiteDb;
using NIRS_brineLix_App.Models.Hardware;
using NIRS_brineLix_App.Services.LiteDb;
using NIRS_brineLix_App.Services.SecureStorage;
using NIRS_brineLix_App.Services.Serialization;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

#endregion

namespace NIRS_brineLix_App.Repositories.Hardware
{
    public class HardwareRepository : IHardwareRepository
    {
        private const string
            collectionNameExternalHardwareInfo =
                "ExternalHardwareInfo"; // Do not change! Changing will cause stored data not to be available anymore.

        private const string
            collectionNameHardwareIdentifier =
                "HardwareIdentifier"; // Do not change! Changing will cause stored data not to be available anymore.

        /// <summary>
        /// The common database is used here, not the session-scoped one that the other local
        /// repositories use.
        /// </summary>
        private readonly ILiteDbService _commonLiteDbService;

        private readonly ISecureStorage _secureStorage;
        private readonly ISerializationService _serializationService;

        public HardwareRepository(ILiteDbServiceFactory liteDbServiceFactory, ISecureStorage secureStorageService,
            ISerializationService serializationService)
        {
            Preconditions.ThrowIfNull(liteDbServiceFactory, nameof(liteDbServiceFactory));
            Preconditions.ThrowIfNull(secureStorageService, nameof(secureStorageService));
            Preconditions.ThrowIfNull(serializationService, nameof(serializationService));

            _commonLiteDbService = liteDbServiceFactory.CreateCommonLiteDbService();
            _secureStorage = secureStorageService;
            _serializationService = serializationService;
        }

        public ExternalHardwareInfo ReadExternalHardwareInfo(string hardwareIdentifier)
        {
            Preconditions.ThrowIfStringIsNullOrWhiteSpace(hardwareIdentifier, nameof(hardwareIdentifier));

            // Uses the same identifier expression that the store path replaces on, so reads find
            // what was written. Returns null when nothing is stored for that identifier.
            return _commonLiteDbService.ReadWithFilter<ExternalHardwareInfo>(
                    ExternalHardwareInfo.InfoBelongsToHardwareIdentifierExpression(hardwareIdentifier),
                    collectionNameExternalHardwareInfo)
                .FirstOrDefault();
        }

        public void StoreExternalHardwareInfo(ExternalHardwareInfo externalHardwareInfo)
        {
            Preconditions.ThrowIfNull(externalHardwareInfo, nameof(externalHardwareInfo));

            // Matches the stored record by the info's own HardwareIdentifier, so writing info for
            // one device targets only that device's entry.
            _commonLiteDbService.Replace(externalHardwareInfo,
                ExternalHardwareInfo.InfoBelongsToHardwareIdentifierExpression(
                    externalHardwareInfo.HardwareIdentifier),
                collectionNameExternalHardwareInfo);
        }

        public List<string> ReadHardwareIdentifiersFromLiteDb()
        {
            // Projects the stored wrapper objects to their identifier strings, in the order the
            // LiteDB service returns them.
            return _commonLiteDbService
                .Read<HardwareIdentifierObject>(collectionNameHardwareIdentifier)
                .Select(hardwareIdentifierObject => hardwareIdentifierObject.HardwareIdentifier)
                .ToList();
        }

        public void StoreHardwareIdentifiersToLiteDb(string hardwareIdentifier)
        {
            Preconditions.ThrowIfStringIsNullOrWhiteSpace(hardwareIdentifier, nameof(hardwareIdentifier));

            // LocalId is left at its default. The replace below matches on the identifier string,
            // so repeated calls for one identifier target the same record.
            var hardwareIdentifierObject = new HardwareIdentifierObject(hardwareIdentifier);

            _commonLiteDbService.Replace(hardwareIdentifierObject,
                storedHardwareIdentifierObject =>
                    storedHardwareIdentifierObject.HardwareIdentifier == hardwareIdentifier,
                collectionNameHardwareIdentifier);
        }

        public async Task<BackendRegionCtsHardwareTokenPair> ReadBackendRegionCtsHardwareTokenPair(
            string hardwareIdentifier)
        {
            Preconditions.ThrowIfStringIsNullOrWhiteSpace(hardwareIdentifier, nameof(hardwareIdentifier));

            // For example, the identifier "ABC" is looked up under the key "CtsHardwareToken_ABC".
            string serialized = await _secureStorage.Load(GetKey(hardwareIdentifier));

            // A null load means nothing is stored under that key.
            if (serialized == null) return null;

            BackendIdentifierCtsHardwareTokenPair backendIdentifierCtsHardwareTokenPair =
                _serializationService.Deserialize<BackendIdentifierCtsHardwareTokenPair>(serialized);

            // The null-conditional check covers a deserializer that returns null. A stored pair
            // without a token is treated as absent.
            if (backendIdentifierCtsHardwareTokenPair?.CtsHardwareToken == null) return null;

            // The stored identifier string is turned back into a region pair through
            // BackendRegionCtsHardwareTokenPair.Create.
            return BackendRegionCtsHardwareTokenPair.Create(backendIdentifierCtsHardwareTokenPair.BackendIdentifier,
                backendIdentifierCtsHardwareTokenPair.CtsHardwareToken);
        }

        public Task StoreBackendRegionCtsHardwareTokenPair(
            BackendRegionCtsHardwareTokenPair backendRegionCtsHardwareTokenPair)
        {
            Preconditions.ThrowIfNull(backendRegionCtsHardwareTokenPair, nameof(backendRegionCtsHardwareTokenPair));

            var backendIdentifierCtsHardwareTokenPair =
                new BackendIdentifierCtsHardwareTokenPair(backendRegionCtsHardwareTokenPair);
            var serialized = _serializationService.Serialize(backendIdentifierCtsHardwareTokenPair);

            // The identifier is recorded in LiteDB synchronously before the secure-storage write
            // starts. If that write then fails, the identifier stays listed, and reading its pair
            // returns null.
            StoreHardwareIdentifiersToLiteDb(backendIdentifierCtsHardwareTokenPair.CtsHardwareToken.HardwareIdentifier);
            return _secureStorage.Store(GetKey(backendIdentifierCtsHardwareTokenPair.CtsHardwareToken.HardwareIdentifier),
                serialized);
        }

        private static string GetKey(string hardwareIdentifier)
        {
            // Secure-storage keys are namespaced by this prefix plus the raw identifier. Changing
            // the format would orphan stored tokens.
            return $"CtsHardwareToken_{hardwareIdentifier}";
        }

        /// <summary>
        /// The JSON form kept in secure storage: a backend identifier string plus the token.
        /// JsonConstructor lets Newtonsoft fill the get-only properties on read. The JsonProperty
        /// names are part of the stored format.
        /// </summary>
        private class BackendIdentifierCtsHardwareTokenPair
        {
            [JsonConstructor]
            public BackendIdentifierCtsHardwareTokenPair(string backendIdentifier,
                CtsHardwareToken ctsHardwareToken)
            {
                BackendIdentifier = backendIdentifier;
                CtsHardwareToken = ctsHardwareToken;
            }

            public BackendIdentifierCtsHardwareTokenPair(BackendRegionCtsHardwareTokenPair pair)
            {
                // On write, the region is reduced to its identifier. On read, Create rebuilds it
                // from that string.
                BackendIdentifier = pair.BackendRegion.Identifier;
                CtsHardwareToken = pair.CtsHardwareToken;
            }

            [JsonProperty("BackendIdentifier")] public string BackendIdentifier { get; }

            [JsonProperty("CtsHardwareToken")] public CtsHardwareToken CtsHardwareToken { get; }
        }

        /// <summary>
        /// LiteDB document that wraps one hardware identifier. The private BsonCtor constructor
        /// lets LiteDB materialize it and set the init-only properties. LocalId serves as the
        /// document id.
        /// </summary>
        private class HardwareIdentifierObject
        {
            public HardwareIdentifierObject(string hardwareIdentifier)
            {
                HardwareIdentifier = hardwareIdentifier;
            }

            [BsonCtor]
            private HardwareIdentifierObject()
            {
            }

            [BsonId] public int LocalId { get; private init; }

            /// <summary>
            /// The stored field name is fixed by BsonField, so renaming the property does not
            /// affect existing data.
            /// </summary>
            [BsonField("HardwareIdentifier")] public string HardwareIdentifier { get; private init; }
        }
    }
}
