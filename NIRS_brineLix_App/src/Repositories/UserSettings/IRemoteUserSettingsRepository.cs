namespace NIRS_brineLix_App.Repositories.UserSettings
{
    /// <summary>
    /// The user settings kept on the backend.
    /// </summary>
    public interface IRemoteUserSettingsRepository : IUserSettingsRepository
    {
    }

    /// <summary>
    /// The copy of the user settings kept on the phone.
    /// </summary>
    public interface ILocalUserSettingsRepository : IUserSettingsRepository
    {
    }
}
