/*
 * Fetches the backend version and registers the app with the backend, both asynchronously.
 */
using System.Threading.Tasks;
using NIRS_brineLix_App.Models.Backend;

namespace NIRS_brineLix_App.Services.Backend {

    public interface IBackendService {
        Task<BackendVersion> GetBackendVersion();
        Task RegisterApp(AppRegistration appRegistration);
    }

}
