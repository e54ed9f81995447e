/*
 * Identifies the user through the user service, wraps them with a token that spans every date, and
 * publishes the result as CurrentUser. Both identify methods share one private path that awaits
 * the chosen service call and assigns the property. The private setter skips an unchanged value;
 * otherwise it stores the user, passes it to the logging service and raises CurrentUserChanged.
 * ResetUser goes through the same setter with null, so subscribers also hear when the user is
 * cleared.
 */
using NIRS_brineLix_App.Helpers;
using NIRS_brineLix_App.Models.Backend;
using NIRS_brineLix_App.Models.User;
using NIRS_brineLix_App.Services.Logging;
using NIRS_brineLix_App.Services.User;
using NIRS_brineLix_App.UX.Events.User;
using System;
using System.Threading.Tasks;

namespace NIRS_brineLix_App.UX.Helpers.User
{
    public class LegacyUserManager : IUserManager
    {
        private readonly ILoggingService _loggingService;
        private readonly IUserService _userService;

        /// <summary>
        /// Backing field for CurrentUser, written only through its setter so logging and the event
        /// stay in step with it.
        /// </summary>
        private TokenizedUser _currentUser;

        public LegacyUserManager(
            ILoggingService loggingService,
            IUserService userService)
        {
            Preconditions.ThrowIfNull(loggingService, nameof(loggingService));
            Preconditions.ThrowIfNull(userService, nameof(userService));

            _loggingService = loggingService;
            _userService = userService;
        }

        public event EventHandler<UserChangedEventArgs> CurrentUserChanged;

        public TokenizedUser CurrentUser
        {
            get => _currentUser;
            private set
            {
                // An unchanged value returns here, so neither the logging service nor any
                // subscriber is notified.
                if (_currentUser == value)
                {
                    return;
                }

                _currentUser = value;
                _loggingService.SetUser(value);
                CurrentUserChanged?.Invoke(
                    this,
                    new UserChangedEventArgs(value));
            }
        }

        public Task IdentifyUserSilently(BackendRegion backendRegion, Guid appIdentity) =>
            IdentifyUserRemotely(_userService.GetUserSilently);

        public Task IdentifyUserInteractively(BackendRegion backendRegion, Guid appIdentity) =>
            IdentifyUserRemotely(_userService.GetUserInteractively);

        /// <summary>
        /// If the retrieval function throws, the exception surfaces through the returned task and
        /// CurrentUser keeps its previous value.
        /// </summary>
        private async Task IdentifyUserRemotely(Func<Task<NIRS_brineLix_App.Models.User.User>> userRetrievalFunc)
        {
            NIRS_brineLix_App.Models.User.User user = await userRetrievalFunc();
            // Token validity is not an issue for the legacy version of auth, therefore we use a default wide date range
            UserToken token = new UserToken(user.UserIdentity, DateTimeOffset.MinValue, DateTimeOffset.MaxValue);
            TokenizedUser tokenizedUser = new TokenizedUser(user, token);
            CurrentUser = tokenizedUser;
        }

        public void ResetUser()
        {
            // Uses the setter, so resetting while already null raises no event.
            CurrentUser = null;
        }

        /// <summary>
        /// Passes straight through to the user service and does not clear CurrentUser.
        /// </summary>
        public Task DeactivateUser()
        {
            return _userService.DeactivateUser();
        }
    }
}
