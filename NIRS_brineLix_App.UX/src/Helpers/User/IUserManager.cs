/*
 * Identifies the current user, silently or interactively, against a backend region and an app
 * identity, and raises CurrentUserChanged. CurrentUser holds a TokenizedUser. ResetUser is
 * synchronous, while DeactivateUser is asynchronous.
 */
using System;
using System.Threading.Tasks;
using NIRS_brineLix_App.Models.Backend;
using NIRS_brineLix_App.Models.User;
using NIRS_brineLix_App.UX.Events.User;

namespace NIRS_brineLix_App.UX.Helpers.User
{
    public interface IUserManager
    {
        event EventHandler<UserChangedEventArgs> CurrentUserChanged;

        TokenizedUser CurrentUser { get; }

        Task IdentifyUserSilently(BackendRegion backendRegion, Guid appIdentity);

        Task IdentifyUserInteractively(BackendRegion backendRegion, Guid appIdentity);

        void ResetUser();

        Task DeactivateUser();
    }
}
