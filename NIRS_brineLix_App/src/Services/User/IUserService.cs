/*
 * Obtains the user silently or interactively, identifies a user interactively, fetches a user
 * token for an app identity, and deactivates the user.
 */
using System;
using System.Threading.Tasks;
using NIRS_brineLix_App.Models.User;

namespace NIRS_brineLix_App.Services.User {
    public interface IUserService {
        Task<Models.User.User> GetUserSilently();
        Task<Models.User.User> GetUserInteractively();
        Task<Models.User.User> IdentifyUserInteractively();
        Task<CtsUserToken> GetCtsUserToken(Models.User.User user, Guid appIdentity);
        Task DeactivateUser();
    }
}
