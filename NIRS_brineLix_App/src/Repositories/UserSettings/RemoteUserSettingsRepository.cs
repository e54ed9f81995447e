/*
 * Reads and writes the user's settings through the backend path "enduser/apps/settings" using
 * IApiService with silent authentication. A NotFound response on read is returned as null instead
 * of an error. All other failures, and every failure on save, reach the caller unchanged.
 */
using System.Threading.Tasks;
using System.Net;
using NIRS_brineLix_App.Exceptions.Api;
using NIRS_brineLix_App.Models.Api;
using NIRS_brineLix_App.Models.Authentication;
using NIRS_brineLix_App.Services.Api;

namespace NIRS_brineLix_App.Repositories.UserSettings;

public class RemoteUserSettingsRepository : IRemoteUserSettingsRepository
{
    private readonly IApiService _apiService;

    public RemoteUserSettingsRepository(IApiService apiService)
    {
        Preconditions.ThrowIfNull(apiService, nameof(apiService));

        _apiService = apiService;
    }

    public async Task<Models.UserSettings.UserSettings?> GetUserSettings()
    {
        try
        {
            // The same relative path serves both reading with Get and saving with Put.
            return await _apiService.Get<Models.UserSettings.UserSettings>(new ApiUriBuilder("enduser/apps/settings"), AuthenticationMode.Silent);
        }
        catch (ApiUnsuccessfulResponseException ex) when (ex.Response.Message.StatusCode == HttpStatusCode.NotFound)
        {
            // Only a NotFound status maps to null; the when filter lets other status codes and
            // other exception types propagate to the caller.
            return null;
        }
    }

    public Task SaveUserSettings(Models.UserSettings.UserSettings userSettings)
    {
        Preconditions.ThrowIfNull(userSettings, nameof(userSettings));

        return _apiService.Put(userSettings, new ApiUriBuilder("enduser/apps/settings"), AuthenticationMode.Silent);
    }
}
