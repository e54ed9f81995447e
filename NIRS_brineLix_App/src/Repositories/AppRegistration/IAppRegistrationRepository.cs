/*
 * Keeps app registrations keyed by backend region. Callers can check that one exists, set it,
 * remove it, and read its app identity and its RSA public and private key parameters separately.
 */
using NIRS_brineLix_App.Models.Backend;

using System;
using System.Security.Cryptography;
using System.Threading.Tasks;

namespace NIRS_brineLix_App.Repositories.AppRegistration
{
    public interface IAppRegistrationRepository
    {
        Task<bool> AppRegistrationExists(BackendRegion backendRegion);

        Task SetAppRegistration(BackendRegion backendRegion, AppRegistrationWithPrivateKey appRegistration);

        Task<Guid> GetAppIdentity(BackendRegion backendRegion);

        Task<RSAParameters> GetPublicKey(BackendRegion backendRegion);

        Task<RSAParameters> GetPrivateKey(BackendRegion backendRegion);

        /// <summary>
        /// Removal is synchronous, unlike the other members.
        /// </summary>
        void RemoveAppRegistration(BackendRegion backendRegion);
    }
}
