/*
 * Looks up calibration reference samples from the API and keeps track, per user, of which
 * calibration reference identifier applies. There are two separate stores for that identifier. One
 * is a single value held in user preferences under a fixed key. The other is a per-user text file
 * that holds a serialized dictionary mapping spectrometer hardware identifiers to reference
 * identifiers. The spectrometer-specific store and delete methods each load the whole dictionary,
 * change it in memory and write the whole dictionary back to the file.
 */
using NIRS_brineLix_App.Models.Api;
using NIRS_brineLix_App.Models.Authentication;
using NIRS_brineLix_App.Models.FileSystem;
using NIRS_brineLix_App.Models.Metadata;
using NIRS_brineLix_App.Models.Spectrometer;
using NIRS_brineLix_App.Models.User;
using NIRS_brineLix_App.Services.Api;
using NIRS_brineLix_App.Services.FileSystem;
using NIRS_brineLix_App.Services.Preferences;
using NIRS_brineLix_App.Services.Serialization;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Directory = NIRS_brineLix_App.Models.FileSystem.Directory;

namespace NIRS_brineLix_App.Repositories.CalibrationReference
{
    using User = NIRS_brineLix_App.Models.User.User;
    public class CalibrationReferenceRepository : ICalibrationReferenceRepository
    {
        /// <summary>
        /// This preference key holds the single identifier that is not tied to a spectrometer. It
        /// is separate from the hardware-keyed mappings kept in the file.
        /// </summary>
        private const string calibrationReferenceIdentifierKey = "CalibrationReferenceTarget";

        private readonly IApiService _apiService;
        private readonly IFileSystemService _fileSystemService;
        private readonly ISerializationService _serializationService;
        private readonly IPreferences _preferences;

        public CalibrationReferenceRepository(IApiService apiService, IFileSystemService fileSystemService, ISerializationService serializationService, IPreferences preferences)
        {
            Preconditions.ThrowIfNull(apiService, nameof(apiService));
            Preconditions.ThrowIfNull(fileSystemService, nameof(fileSystemService));
            Preconditions.ThrowIfNull(serializationService, nameof(serializationService));
            Preconditions.ThrowIfNull(preferences, nameof(preferences));

            _apiService = apiService;
            _fileSystemService = fileSystemService;
            _serializationService = serializationService;
            _preferences = preferences;
        }

        public async Task<Sample> GetCalibrationReference(string calibrationReferenceIdentifier)
        {
            // Builds the path enduser/calibrationReferenceTarget/identity/{identifier}. The
            // identifier is not checked before it is appended.
            var endpointUri = new ApiUriBuilder("enduser/calibrationReferenceTarget")
                .AppendPathSegment("identity")
                .AppendPathSegment(calibrationReferenceIdentifier);

            return await _apiService.Get<Sample>(endpointUri, AuthenticationMode.Silent);
        }

        #region Identifier Management

        /// <summary>
        /// If deserialization yields null, an empty dictionary is used instead. Callers can then
        /// add, look up or remove entries without checking for null.
        /// </summary>
        private Dictionary<string, string> GetHardwareIdentifierToCalibrationReferenceIdentifierMappings(User user)
        {
            var serializedMappings = LoadFromFile(user);
            return _serializationService.Deserialize<Dictionary<string, string>>(serializedMappings)
                ?? new Dictionary<string, string>();
        }

        private string LoadFromFile(User user)
        {
            // When no mappings file exists yet, the text of an empty JSON object is returned. It
            // then deserializes to an empty dictionary, so a first-time user gets no mappings
            // rather than an error.
            if (!_fileSystemService.ExistsFile(FileName.CalibrationReferenceIdentifiers, Folder.CalibrationReferences, Directory.Data, out _, user))
            {
                return "{}";
            }

            return _fileSystemService.LoadText(FileName.CalibrationReferenceIdentifiers, Folder.CalibrationReferences, Directory.Data, user);
        }

        public string GetCalibrationReferenceIdentifier(User user)
        {
            Preconditions.ThrowIfNull(user, nameof(user));
            // Returns null when nothing has been stored under the key, because null is passed as
            // the default.
            return _preferences.Load(calibrationReferenceIdentifierKey, (string)null, user);
        }

        public string GetCalibrationReferenceIdentifier(KnownSpectrometer knownSpectrometer, User user)
        {
            Preconditions.ThrowIfNull(knownSpectrometer, nameof(knownSpectrometer));
            Preconditions.ThrowIfNull(user, nameof(user));

            var identifierMappings = GetHardwareIdentifierToCalibrationReferenceIdentifierMappings(user);
            // Each call re-reads and deserializes the mappings file, so the result reflects
            // whatever was last written by the store or delete methods.
            return GetIdentifierForSpectrometerOrNull(identifierMappings, knownSpectrometer);
        }

        private string GetIdentifierForSpectrometerOrNull(Dictionary<string, string> identifierMappings, KnownSpectrometer knownSpectrometer)
        {
            // If no key matches, FirstOrDefault returns the default pair, whose key and value are
            // both null.
            var identifierMapping = identifierMappings.FirstOrDefault(
                mapping => knownSpectrometer.HardwareInfo.HardwareIdentifier == mapping.Key
            );

            // Comparing against the default pair tells "no match" apart from a real entry. For
            // example, if the dictionary holds only {"HW-1": "REF-A"} and the hardware identifier
            // is "HW-2", the default pair comes back and null is returned.
            if (!identifierMapping.Equals(default(KeyValuePair<string, string>)))
            {
                return identifierMapping.Value;
            }

            return null;
        }

        public void StoreCalibrationReferenceIdentifier(string identifier, User user)
        {
            Preconditions.ThrowIfStringIsNullOrWhiteSpace(identifier, nameof(identifier));
            Preconditions.ThrowIfNull(user, nameof(user));

            _preferences.Store(calibrationReferenceIdentifierKey, identifier, user);
        }

        public void StoreCalibrationReferenceIdentifier(string identifier, KnownSpectrometer knownSpectrometer, User user)
        {
            Preconditions.ThrowIfStringIsNullOrWhiteSpace(identifier, nameof(identifier));
            Preconditions.ThrowIfNull(knownSpectrometer, nameof(knownSpectrometer));
            Preconditions.ThrowIfNull(user, nameof(user));

            var identifierMappings = GetHardwareIdentifierToCalibrationReferenceIdentifierMappings(user);
            AddOrUpdateIdentifierForKnownSpectrometer(identifier, knownSpectrometer, identifierMappings);
            StoreIdentifierMappings(identifierMappings, user);
        }

        private void AddOrUpdateIdentifierForKnownSpectrometer(string identifier, KnownSpectrometer knownSpectrometer, Dictionary<string, string> identifierMappings)
        {
            var hardwareIdentifier = knownSpectrometer.HardwareInfo.HardwareIdentifier;

            // The key check means Add is reached only for a hardware identifier that is not yet
            // present. Dictionary.Add throws on a duplicate key. An existing entry is overwritten
            // through the indexer, so each spectrometer keeps at most one identifier.
            if (identifierMappings.ContainsKey(hardwareIdentifier))
            {
                identifierMappings[hardwareIdentifier] = identifier;
                return;
            }

            identifierMappings.Add(hardwareIdentifier, identifier);
        }

        private void StoreIdentifierMappings(Dictionary<string, string> identifierMappings, User user)
        {
            // The whole dictionary is serialized and replaces the file's previous content, so
            // entries for other spectrometers survive only because they were loaded first.
            var serializedMappings = _serializationService.Serialize(identifierMappings);

            _fileSystemService.StoreText(
                FileName.CalibrationReferenceIdentifiers,
                Folder.CalibrationReferences,
                Directory.Data,
                serializedMappings,
                user
            );
        }

        public void DeleteCalibrationReferenceIdentifier(User user)
        {
            Preconditions.ThrowIfNull(user, nameof(user));
            _preferences.Remove(calibrationReferenceIdentifierKey, user);
        }

        public void DeleteCalibrationReferenceIdentifier(KnownSpectrometer knownSpectrometer, User user)
        {
            Preconditions.ThrowIfNull(knownSpectrometer, nameof(knownSpectrometer));
            Preconditions.ThrowIfNull(user, nameof(user));

            var identifierMappings = GetHardwareIdentifierToCalibrationReferenceIdentifierMappings(user);
            RemoveIdentifierForKnownSpectrometer(knownSpectrometer, identifierMappings);
            // The file is rewritten even when no entry was removed.
            StoreIdentifierMappings(identifierMappings, user);
        }

        private void RemoveIdentifierForKnownSpectrometer(KnownSpectrometer knownSpectrometer, Dictionary<string, string> identifierMappings)
        {
            var hardwareIdentifier = knownSpectrometer.HardwareInfo.HardwareIdentifier;
            // Dictionary.Remove returns false and does not throw when the key is absent, so
            // deleting a mapping that does not exist has no effect.
            identifierMappings.Remove(hardwareIdentifier);
        }

        #endregion
    }
}
