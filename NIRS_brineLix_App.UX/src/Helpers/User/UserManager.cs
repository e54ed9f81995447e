/*
 * Tracks the signed-in user as a TokenizedUser, a user paired with a decrypted token. Silent
 * identification reads the latest stored user. Interactive identification asks the user service
 * for a user, then stores that user and the CTS token. Both paths fetch a CTS token for the app
 * identity and decrypt it for the backend region. The private CurrentUser setter is where the
 * logging context, the culture subscription and the CurrentUserChanged event are all updated, and
 * ResetUser clears storage and sets the user to null.
 */
using JetBrains.Annotations;
using NIRS_brineLix_App.Models.Backend;
using NIRS_brineLix_App.Repositories.User;
using NIRS_brineLix_App.Services.Cryptography;
using NIRS_brineLix_App.Services.Logging;
using NIRS_brineLix_App.Services.User;
using NIRS_brineLix_App.UX.Events.User;
using System.Reactive.Linq;
using System;
using System.Threading.Tasks;

namespace NIRS_brineLix_App.UX.Helpers.User
{
    public class UserManager : IUserManager
    {
        readonly ILoggingService _loggingService;
        readonly ITokenDecryptionService _tokenDecryptionService;
        readonly IUserRepository _userRepository;
        readonly IUserService _userService;

        NIRS_brineLix_App.Models.User.TokenizedUser _currentUser;
        /// <summary>
        /// Subscription to the current user's culture changes, replaced whenever CurrentUser
        /// changes.
        /// </summary>
        IDisposable _userCultureObserver;


        public UserManager([NotNull] ILoggingService loggingService, [NotNull] ITokenDecryptionService tokenDecryptionService, [NotNull] IUserRepository userRepository, [NotNull] IUserService userService)
        {
            Preconditions.ThrowIfNull(loggingService, nameof(loggingService));
            Preconditions.ThrowIfNull(tokenDecryptionService, nameof(tokenDecryptionService));
            Preconditions.ThrowIfNull(userRepository, nameof(userRepository));
            Preconditions.ThrowIfNull(userService, nameof(userService));

            _loggingService = loggingService;
            _tokenDecryptionService = tokenDecryptionService;
            _userRepository = userRepository;
            _userService = userService;
        }


        public NIRS_brineLix_App.Models.User.TokenizedUser CurrentUser
        {
            get => _currentUser;
            private set
            {
                // Assigning the same instance does nothing and raises no event; each
                // identification builds a new TokenizedUser, so it always goes through.
                if (ReferenceEquals(_currentUser, value))
                    return;

                _currentUser = value;
                _loggingService.SetUser(value);

                // The old subscription is dropped first, so culture changes of a previous user no
                // longer trigger storage writes.
                _userCultureObserver?.Dispose();

                if (_currentUser is {})
                {
                    // On each culture emission the user is written back to the repository; the
                    // lambda reads the field when it runs, not a captured copy.
                    _userCultureObserver = _currentUser.UserCultureObservable.Subscribe(culture =>
                    {
                        _userRepository.StoreLatestUser(_currentUser);
 });
                }

                // Raised after logging and the subscription are updated, including when the new
                // value is null.
                CurrentUserChanged?.Invoke(this, new UserChangedEventArgs(value));
            }
        }

        public event EventHandler<UserChangedEventArgs> CurrentUserChanged;


        /// <summary>
        /// Nothing is stored here; if any await throws, the exception propagates and CurrentUser
        /// keeps its old value.
        /// </summary>
        public async Task IdentifyUserSilently(BackendRegion backendRegion, Guid appIdentity)
        {
            NIRS_brineLix_App.Models.User.User user = await _userRepository.GetLatestUser();
            NIRS_brineLix_App.Models.User.CtsUserToken ctsUserToken = await _userService.GetCtsUserToken(user, appIdentity);
            NIRS_brineLix_App.Models.User.UserToken userToken = await _tokenDecryptionService.Decrypt(ctsUserToken, backendRegion);

            CurrentUser = new NIRS_brineLix_App.Models.User.TokenizedUser(user, userToken);
        }

        public async Task IdentifyUserInteractively(BackendRegion backendRegion, Guid appIdentity)
        {
            await IdentifyUserRemotely(_userService.IdentifyUserInteractively, backendRegion, appIdentity);
        }

        /// <summary>
        /// Storage happens only after the token has been fetched and decrypted, so a failure there
        /// leaves the previously stored user and token untouched.
        /// </summary>
        async Task IdentifyUserRemotely(Func<Task<NIRS_brineLix_App.Models.User.User>> userRetrievalFunc, BackendRegion backendRegion, Guid appIdentity)
        {
            NIRS_brineLix_App.Models.User.User user = await userRetrievalFunc();
            NIRS_brineLix_App.Models.User.CtsUserToken ctsUserToken = await _userService.GetCtsUserToken(user, appIdentity);
            NIRS_brineLix_App.Models.User.UserToken userToken = await _tokenDecryptionService.Decrypt(ctsUserToken, backendRegion);

            await _userRepository.StoreLatestUser(user);
            await _userRepository.StoreCtsUserToken(ctsUserToken);

            CurrentUser = new NIRS_brineLix_App.Models.User.TokenizedUser(user, userToken);
        }

        public void ResetUser()
        {
            // Clears both stored items, then the null assignment disposes the culture subscription
            // and raises CurrentUserChanged with null.
            _userRepository.RemoveLatestUser();
            _userRepository.RemoveCtsUserToken();

            CurrentUser = null;
        }

        /// <summary>
        /// Only delegates to the user service; CurrentUser and stored data are left as they are.
        /// </summary>
        public Task DeactivateUser()
        {
            return _userService.DeactivateUser();
        }
    }
}
