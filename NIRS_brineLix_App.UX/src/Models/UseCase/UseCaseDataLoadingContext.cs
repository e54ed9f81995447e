/*
 * Records what a use-case data load ran with: the spectrometer, the user, the backend region and
 * the app identity.
 */
using System;
using NIRS_brineLix_App.Models.Backend;
using NIRS_brineLix_App.Models.Spectrometer;
using NIRS_brineLix_App.Models.User;

namespace NIRS_brineLix_App.UX.Models.UseCase
{
    public class UseCaseDataLoadingContext
    {
        public UseCaseDataLoadingContext(NIRS_brineLix_App.Models.Spectrometer.Spectrometer spectrometer, User user, BackendRegion backendRegion, Guid appIdentity)
        {
            // User and region must be non-null. The spectrometer is not checked and may be null,
            // and the Guid cannot be null.
            Preconditions.ThrowIfNull(user, nameof(user));
            Preconditions.ThrowIfNull(backendRegion, nameof(backendRegion));

            Spectrometer = spectrometer;
            User = user;
            BackendRegion = backendRegion;
            AppIdentity = appIdentity;
        }

        public NIRS_brineLix_App.Models.Spectrometer.Spectrometer Spectrometer { get; }
        public User User { get; }
        public BackendRegion BackendRegion { get; }
        public Guid AppIdentity { get; }
    }
}
