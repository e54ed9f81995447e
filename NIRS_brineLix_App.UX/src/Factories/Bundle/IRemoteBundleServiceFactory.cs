/*
 * Returns a bundle service keyed by a use case's identity string rather than by the use case
 * object.
 */
using NIRS_brineLix_App.Services.Bundle;

namespace NIRS_brineLix_App.UX.Factories.Bundle
{
    public interface IRemoteBundleServiceFactory
    {
        IBundleService GetBundleService(string useCaseIdentity);
    }
}
