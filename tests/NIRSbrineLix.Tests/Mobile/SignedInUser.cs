using System;
using System.Threading.Tasks;
using NIRS_brineLix_App.Models.Backend;
using NIRS_brineLix_App.Models.Culture;
using NIRS_brineLix_App.Models.User;
using NIRS_brineLix_App.UX.Events.User;
using NIRS_brineLix_App.UX.Helpers.User;

namespace NIRSbrineLix.Tests.Mobile
{
    /// <summary>
    /// A user who has signed in (the pages behind the logon read the user's settings).
    /// </summary>
    public class SignedInUser : IUserManager
    {
        public event EventHandler<UserChangedEventArgs> CurrentUserChanged;

        public TokenizedUser CurrentUser { get; } = new TokenizedUser(
            new User("user-1", "Doe", "Jane", "jane@example.org", new Culture("en-US", "English"), "Org"),
            new UserToken("user-1", DateTimeOffset.Now, DateTimeOffset.Now.AddDays(30)));

        public Task IdentifyUserSilently(BackendRegion backendRegion, Guid appIdentity) => Task.CompletedTask;
        public Task IdentifyUserInteractively(BackendRegion backendRegion, Guid appIdentity) => Task.CompletedTask;
        public void ResetUser() { }
        public Task DeactivateUser() => Task.CompletedTask;
    }
}
