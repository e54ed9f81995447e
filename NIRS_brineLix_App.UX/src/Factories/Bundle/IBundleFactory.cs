/*
 * Hands out both the bundle repository and the bundle service for a given use case, so callers
 * select either by use case alone.
 */
using NIRS_brineLix_App.Models.UseCase;
using NIRS_brineLix_App.Repositories.Bundle;
using NIRS_brineLix_App.Services.Bundle;

namespace NIRS_brineLix_App.UX.Factories.Bundle
{
    public interface IBundleFactory
    {
        IBundleRepository GetBundleRepository(UseCase useCase);

        IBundleService GetBundleService(UseCase useCase);
    }
}
