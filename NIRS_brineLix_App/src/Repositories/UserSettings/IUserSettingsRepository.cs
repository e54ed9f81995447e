/*
 * Loads and saves the user settings model asynchronously; the type is qualified because
 * UserSettings is also a namespace.
 */
using NIRS_brineLix_App.Models.UserSettings;

using System.Threading.Tasks;

namespace NIRS_brineLix_App.Repositories.UserSettings
{
    public interface IUserSettingsRepository
    {
        Task<Models.UserSettings.UserSettings> GetUserSettings();

        Task SaveUserSettings(NIRS_brineLix_App.Models.UserSettings.UserSettings userSettings);
    }
}
