/*
 * Gives the app one backend identity per backend region. If a registration is already stored, its
 * identity is reused. Otherwise a new registration with a private key is created, its public form
 * is sent to the backend, and the private form is stored locally. AppIdentity holds the identity
 * from the last completed LoadOrRegister or Reregister call and is Guid.Empty before either
 * completes.
 */
using System;
using System.Threading.Tasks;
using NIRS_brineLix_App.Models.Backend;
using NIRS_brineLix_App.Repositories.AppRegistration;
using NIRS_brineLix_App.Services.Backend;

namespace NIRS_brineLix_App.UX.Helpers.Backend
{
    public class AppRegistrator : IAppRegistrator
    {
        private readonly IAppRegistrationRepository _appRegistrationRepository;
        private readonly IBackendService _backendService;

        public AppRegistrator(IAppRegistrationRepository appRegistrationRepository, IBackendService backendService)
        {
            _appRegistrationRepository = appRegistrationRepository;
            _backendService = backendService;
        }


        public Guid AppIdentity { get; private set; }


        /// <summary>
        /// Checks the repository first, so an existing registration is reused without contacting
        /// the backend.
        /// </summary>
        public async Task LoadOrRegister(BackendRegion backendRegion)
        {
            if (await _appRegistrationRepository.AppRegistrationExists(backendRegion))
            {
                AppIdentity = await _appRegistrationRepository.GetAppIdentity(backendRegion);
            }
            else
            {
                var privateRegistration = await AppRegistrationWithPrivateKey.Create();
                var publicRegistration = privateRegistration.ToAppRegistration();

                // The backend is called before anything is stored, so if RegisterApp throws,
                // SetAppRegistration is never reached and AppIdentity keeps its previous value.
                await _backendService.RegisterApp(publicRegistration);

                await _appRegistrationRepository.SetAppRegistration(backendRegion, privateRegistration);

                AppIdentity = publicRegistration.AppIdentity;
            }
        }

        /// <summary>
        /// Sends the already stored identity and public key to the backend again without creating
        /// new keys, so a registration must already be stored for the region.
        /// </summary>
        public async Task Reregister(BackendRegion backendRegion)
        {
            var appIdentity = await _appRegistrationRepository.GetAppIdentity(backendRegion);
            var publicKey = await _appRegistrationRepository.GetPublicKey(backendRegion);
            var appRegistration = new AppRegistration(appIdentity, publicKey);

            await _backendService.RegisterApp(appRegistration);

            AppIdentity = appRegistration.AppIdentity;
        }
    }
}
