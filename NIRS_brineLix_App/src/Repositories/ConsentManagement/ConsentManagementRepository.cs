/*
 * Stores the user's consent choices in the preferences store. Two keys are used: a boolean that
 * records whether the consent prompt was shown, and a map of consent names to booleans that is
 * serialized to a single string. Reading the map never throws and never returns null. Missing,
 * null or unreadable data becomes an empty map, and any exception is logged. Writing rejects a
 * null map and replaces the whole stored string.
 */
#region

using NIRS_brineLix_App.Models.Logging;
using NIRS_brineLix_App.Services.Logging;
using NIRS_brineLix_App.Services.Preferences;
using NIRS_brineLix_App.Services.Serialization;
using System;
using System.Collections.Generic;

#endregion

namespace NIRS_brineLix_App.Repositories.ConsentManagement
{
    public class ConsentManagementRepository : IConsentManagementRepository
    {
        private readonly ILoggingService _loggingService;
        private readonly IPreferences _preferences;
        private readonly ISerializationService _serializationService;

        public ConsentManagementRepository(ILoggingService loggingService, IPreferences preferencesService,
            ISerializationService serializationService)
        {
            Preconditions.ThrowIfNull(loggingService, nameof(loggingService));
            Preconditions.ThrowIfNull(preferencesService, nameof(preferencesService));
            Preconditions.ThrowIfNull(serializationService, nameof(serializationService));

            _loggingService = loggingService;
            _preferences = preferencesService;
            _serializationService = serializationService;
        }

        public bool WereConsentSettingsPrompted
        {
            // Defaults to false when the flag has never been stored, so a fresh install counts as
            // not yet prompted.
            get => _preferences.Load("ConsentSettingsPrompted", false);
            set => _preferences.Store("ConsentSettingsPrompted", value);
        }

        public Dictionary<string, bool> GetConsentSettings()
        {
            try
            {
                string consentSettingsSerialized = _preferences.Load("ConsentSettings", "");
                // A null result from the serializer is replaced by an empty dictionary, so callers
                // can always enumerate the result.
                return _serializationService.Deserialize<Dictionary<string, bool>>(consentSettingsSerialized) ??
                       new Dictionary<string, bool>();
            }
            catch (Exception e)
            {
                // Any failure while loading or deserializing is logged and swallowed, so callers
                // cannot tell corrupt data apart from no data.
                _loggingService.LogError(e, LogUtils.AppProperties);
                return new Dictionary<string, bool>();
            }
        }

        public void StoreConsentSettings(Dictionary<string, bool> consentSettings)
        {
            // The whole map is serialized and overwrites the previous value, so leaving a key out
            // of the map drops that stored choice.
            Preconditions.ThrowIfNull(consentSettings, nameof(consentSettings));

            string consentSettingsSerialized = _serializationService.Serialize(consentSettings);
            _preferences.Store("ConsentSettings", consentSettingsSerialized);
        }
    }
}
