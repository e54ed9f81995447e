/*
 * Tracks the current backend region, its configuration, and whether the backend is a development
 * stage. SetBackendRegion takes no argument and returns the region it settles on.
 */
using System.Threading.Tasks;
using NIRS_brineLix_App.Models.Backend;

namespace NIRS_brineLix_App.UX.Helpers.Backend
{
    public interface IBackendHelper
    {
        bool IsDevelopmentStage { get; }

        BackendRegion CurrentBackendRegion { get; }

        BackendConfiguration CurrentBackendConfiguration { get; }

        Task Init();

        Task<BackendRegion> SetBackendRegion();
    }
}
