/*
 * Holds the current UserSettings in a state subject that starts at Default and is replaced by a
 * local load, a remote load or an update. Each operation catches any exception, logs it with the
 * method's name and returns an Error result instead of throwing, leaving the published value as it
 * was. Loads fall back to the preset when a repository returns null, while ClearCache resets to
 * Default. The user manager is passed only to the Cache base.
 */
using System;
using JetBrains.Annotations;
using NIRS_brineLix_App.Extensions;
using NIRS_brineLix_App.Models.Observable;
using NIRS_brineLix_App.Models.UserSettings;
using NIRS_brineLix_App.Repositories.UserSettings;
using NIRS_brineLix_App.UX.Constants;
using NIRS_brineLix_App.UX.Helpers.Exception;
using NIRS_brineLix_App.UX.Helpers.User;
using Exception = System.Exception;

namespace NIRS_brineLix_App.UX.Helpers.UserSettings
{
    public class UserSettingsManager : Cache, IUserSettingsManager
    {
        readonly IExceptionHelper _exceptionHelper;
        readonly IRemoteUserSettingsRepository _remoteUserSettingsRepository;
        readonly IUserSettingsRepository _userSettingsRepository;

        /// <summary>
        /// Backs CurrentUserSettings; every change goes through SetValue on this subject.
        /// </summary>
        readonly StateSubject<NIRS_brineLix_App.Models.UserSettings.UserSettings> _currentUserSettings;

        public UserSettingsManager([NotNull] IExceptionHelper exceptionHelper, [NotNull] IRemoteUserSettingsRepository remoteUserSettingsRepository,
                                   [NotNull] IUserManager userManager, [NotNull] IUserSettingsRepository userSettingsRepository)
            : base(userManager)
        {
            Preconditions.ThrowIfNull(exceptionHelper, nameof(exceptionHelper));
            Preconditions.ThrowIfNull(remoteUserSettingsRepository, nameof(remoteUserSettingsRepository));
            Preconditions.ThrowIfNull(userSettingsRepository, nameof(userSettingsRepository));

            _exceptionHelper = exceptionHelper;
            _remoteUserSettingsRepository = remoteUserSettingsRepository;
            _userSettingsRepository = userSettingsRepository;

            _currentUserSettings = new StateSubject<NIRS_brineLix_App.Models.UserSettings.UserSettings>(NIRS_brineLix_App.Models.UserSettings.UserSettings.Default);
        }

        /// <summary>
        /// Consumers get a read-only view and cannot push values themselves.
        /// </summary>
        public IObservableState<NIRS_brineLix_App.Models.UserSettings.UserSettings> CurrentUserSettings => _currentUserSettings.AsObservableState();

        public async System.Threading.Tasks.Task<IUserSettingsManager.Result> LoadUserSettings()
        {
            try
            {
                NIRS_brineLix_App.Models.UserSettings.UserSettings userSettings = await _userSettingsRepository.GetUserSettings();
                // A null result publishes the preset rather than Default, so "nothing stored" and
                // "cache cleared" can show different settings.
                _currentUserSettings.SetValue(userSettings ?? Presets.UserSettingsPreset);

                return new IUserSettingsManager.Result.Success();
            }
            catch (System.Exception e)
            {
                _exceptionHelper.LogException(e, nameof(LoadUserSettings));

                return new IUserSettingsManager.Result.Error(e);
            }
        }

        public async System.Threading.Tasks.Task<IUserSettingsManager.Result> LoadRemoteUserSettings()
        {
            try
            {
                NIRS_brineLix_App.Models.UserSettings.UserSettings userSettings = await _remoteUserSettingsRepository.GetUserSettings();
                // Only the published state changes; nothing is saved locally, so a later
                // LoadUserSettings can replace it with the local copy.
                _currentUserSettings.SetValue(userSettings ?? Presets.UserSettingsPreset);

                return new IUserSettingsManager.Result.Success();
            }
            catch (System.Exception e)
            {
                _exceptionHelper.LogException(e, nameof(LoadRemoteUserSettings));

                return new IUserSettingsManager.Result.Error(e);
            }
        }

        public async System.Threading.Tasks.Task<IUserSettingsManager.Result> UpdateUserSettings([NotNull] NIRS_brineLix_App.Models.UserSettings.UserSettings userSettings)
        {
            // This check sits outside the try, so a null argument throws instead of returning an
            // Error result.
            Preconditions.ThrowIfNull(userSettings, nameof(userSettings));

            try
            {
                // Saves before publishing, so observers never see settings that failed to save.
                await _userSettingsRepository.SaveUserSettings(userSettings);
                _currentUserSettings.SetValue(userSettings);

                return new IUserSettingsManager.Result.Success();
            }
            catch (System.Exception e)
            {
                _exceptionHelper.LogException(e, nameof(UpdateUserSettings));

                return new IUserSettingsManager.Result.Error(e);
            }
        }

        public override void ClearCache()
        {
            // Resets to Default rather than the preset that the loads use for missing data.
            _currentUserSettings.SetValue(NIRS_brineLix_App.Models.UserSettings.UserSettings.Default);
        }
    }
}
