/*
 * Gives the app's identity Guid and registers the app for a backend region, either by loading or
 * registering through LoadOrRegister, or by registering again through Reregister.
 */
using System;
using System.Threading.Tasks;
using NIRS_brineLix_App.Models.Backend;

namespace NIRS_brineLix_App.UX.Helpers.Backend
{
    public interface IAppRegistrator
    {
        Guid AppIdentity { get; }

        Task LoadOrRegister(BackendRegion backendRegion);

        Task Reregister(BackendRegion backendRegion);
    }
}
