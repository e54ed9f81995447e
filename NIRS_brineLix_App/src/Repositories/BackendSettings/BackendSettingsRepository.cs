/*
 * Keeps the user's chosen backend region in preferences and exposes two backend configurations
 * read from embedded JSON resources. The region is read from preferences and parsed on every get,
 * so it reflects the latest stored value. The two configurations are loaded once, at construction.
 */
using NIRS_brineLix_App.Models.Backend;
using NIRS_brineLix_App.Resources;
using NIRS_brineLix_App.Services.Preferences;
using NIRS_brineLix_App.Services.Resource;

namespace NIRS_brineLix_App.Repositories.BackendSettings
{
    public class BackendSettingsRepository : IBackendSettingsRepository
    {
        private readonly IPreferences _preferences;
        
        public BackendSettingsRepository(IPreferences preferences, IResourceService resourceService)
        {
            Preconditions.ThrowIfNull(preferences, nameof(preferences));
            Preconditions.ThrowIfNull(resourceService, nameof(resourceService));

            _preferences = preferences;

            // Both configurations are loaded here, once, from the assembly that holds
            // Resources.Resources. The properties have no setters, so they are never reloaded
            // afterwards.
            ChinaConfiguration = resourceService.LoadResourceAs<BackendConfiguration>("NIRS_brineLix_App.Resources.china.config.json", typeof(Resources.Resources).Assembly);
            GlobalConfiguration = resourceService.LoadResourceAs<BackendConfiguration>("NIRS_brineLix_App.Resources.global.config.json", typeof(Resources.Resources).Assembly);
        }

        public BackendRegion BackendRegion
        {
            get
            {
                string regionId = _preferences.Load(nameof(BackendRegion), default(string));
                // If nothing was stored (the load falls back to null) or the stored identifier
                // does not parse, the getter returns null instead of throwing, so callers must
                // treat null as no region chosen.
                if (!BackendRegion.TryParse(regionId, out var region))
                {
                    return null;
                }

                return region;
            }
            // Only the region's identifier is persisted, and the getter parses it back. Assigning
            // null stores a null identifier.
            set => _preferences.Store(nameof(BackendRegion), value?.Identifier);
        }

        public BackendConfiguration ChinaConfiguration { get; }
        public BackendConfiguration GlobalConfiguration {get; }
    }
}
