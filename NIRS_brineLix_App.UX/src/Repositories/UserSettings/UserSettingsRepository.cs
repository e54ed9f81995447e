/*
 * Reads user settings from the remote repository and saves each non-null result locally. When the
 * offline checker lets a remote failure pass, it returns the locally stored settings instead.
 * Saving writes to the remote repository first and then to the local one.
 */
using System;
using System.Threading.Tasks;
using NIRS_brineLix_App.Models.UserSettings;
using NIRS_brineLix_App.Repositories.UserSettings;
using NIRS_brineLix_App.UX.Services.Offline;

namespace NIRS_brineLix_App.UX.Repositories.UserSettings
{
    using UserSettings = NIRS_brineLix_App.Models.UserSettings.UserSettings;
    public class UserSettingsRepository : IUserSettingsRepository
    {
        private readonly ILocalUserSettingsRepository _localUserSettingsRepository;
        private readonly IOfflineProcessingChecker _offlineProcessingChecker;
        private readonly IRemoteUserSettingsRepository _remoteUserSettingsRepository;

        public UserSettingsRepository(ILocalUserSettingsRepository localUserSettingsRepository,
            IOfflineProcessingChecker offlineProcessingChecker,
            IRemoteUserSettingsRepository remoteUserSettingsRepository)
        {
            Preconditions.ThrowIfNull(localUserSettingsRepository, nameof(localUserSettingsRepository));
            Preconditions.ThrowIfNull(offlineProcessingChecker, nameof(offlineProcessingChecker));
            Preconditions.ThrowIfNull(remoteUserSettingsRepository, nameof(remoteUserSettingsRepository));

            _localUserSettingsRepository = localUserSettingsRepository;
            _offlineProcessingChecker = offlineProcessingChecker;
            _remoteUserSettingsRepository = remoteUserSettingsRepository;
        }

        public async Task<UserSettings> GetUserSettings()
        {
            try
            {
                var userSettings = await _remoteUserSettingsRepository.GetUserSettings();
                // A null remote result is returned as is and leaves the local copy untouched, so a
                // later offline read still sees the last non-null settings.
                if (userSettings != null) await _localUserSettingsRepository.SaveUserSettings(userSettings);

                return userSettings;
            }
            catch (Exception exception)
            {
                _offlineProcessingChecker.ThrowIfNotHandleOffline(exception);
                // Reached when the checker returns instead of throwing. A failure in the local
                // save after a successful fetch also ends up here.
                return await _localUserSettingsRepository.GetUserSettings();
            }
        }

        public async Task SaveUserSettings(UserSettings userSettings)
        {
            Preconditions.ThrowIfNull(userSettings, nameof(userSettings));

            // There is no offline fallback here. If the remote save throws, the exception
            // propagates and the local copy is not updated. If the local save then fails, the two
            // copies differ.
            await _remoteUserSettingsRepository.SaveUserSettings(userSettings);
            await _localUserSettingsRepository.SaveUserSettings(userSettings);
        }
    }
}
