using NIRS_brineLix_App.Models.Backend;

namespace NIRS_brineLix_App.Repositories.BackendSettings
{
    public interface IBackendSettingsRepository
    {
        /// <summary>
        /// Switching region selects which configuration and which per-region registration are used.
        /// </summary>
        BackendRegion BackendRegion { get; set; }

        BackendConfiguration ChinaConfiguration { get; }

        BackendConfiguration GlobalConfiguration { get; }
    }
}
