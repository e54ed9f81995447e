/*
 * Keeps a single UserSettings record in the "LocalSettings" collection of the LiteDB service that
 * the factory creates for the user session. Reads return the first record in the collection, or
 * null when it is empty. Saves replace records with a predicate that matches every document. Both
 * methods work synchronously and hand back already completed tasks.
 */
using System.Linq;
using System.Threading.Tasks;
using NIRS_brineLix_App.Factories.LiteDb;
using NIRS_brineLix_App.Models.UserSettings;
using NIRS_brineLix_App.Services.LiteDb;

namespace NIRS_brineLix_App.Repositories.UserSettings;

public class LocalUserSettingsRepository : ILocalUserSettingsRepository
{
    private const string collectionName = "LocalSettings";

    private readonly ILiteDbService _liteDbService;

    public LocalUserSettingsRepository(ILiteDbServiceFactory liteDbServiceFactory)
    {
        Preconditions.ThrowIfNull(liteDbServiceFactory, nameof(liteDbServiceFactory));

        _liteDbService = liteDbServiceFactory.CreateUserSessionLiteDbService();
    }

    public Task<Models.UserSettings.UserSettings?> GetUserSettings()
    {
        // FirstOrDefault gives null for an empty collection and ignores any further records.
        var userSettings = _liteDbService.Read<Models.UserSettings.UserSettings>(collectionName).FirstOrDefault();

        return Task.FromResult(userSettings);
    }

    public Task SaveUserSettings(Models.UserSettings.UserSettings userSettings)
    {
        Preconditions.ThrowIfNull(userSettings, nameof(userSettings));

        // The predicate t => true matches every document, so the saved settings are not limited to
        // a record with a particular key.
        _liteDbService.Replace(userSettings, t => true, collectionName);

        return Task.CompletedTask;
    }
}
