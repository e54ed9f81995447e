/*
 * Hands out LiteDbService instances, creating each one lazily on first request and returning the
 * cached one afterwards: one common database, one user-session database and one per user identity.
 * Each cache has its own lock, so building one kind does not block the others. Every service
 * receives the same file-system helpers and the same optional alternative path.
 */
using System.Collections.Generic;
using NIRS_brineLix_App.Models.User;
using NIRS_brineLix_App.Services.FileSystem;
using NIRS_brineLix_App.Services.LiteDb;

namespace NIRS_brineLix_App.Factories.LiteDb
{
    public class LiteDbServiceFactory : ILiteDbServiceFactory
    {
        private const string constLiteDbCommonDatabaseName = "Common.db";
        /// <summary>
        /// The {0} slot takes the user identity, so identity "u1" yields "User_u1.db".
        /// </summary>
        private const string constLiteDbUserDatabaseName = "User_{0}.db";
        private const string constLiteDbUserSessionDatabaseName = "UserSession.db";
        private readonly object _commonDatabaseLock = new object();
        private readonly object _userDatabaseLock = new object();
        private readonly object _userSessionDatabaseLock = new object();
        private readonly IFileSystemInfo _fileSystemInfo;
        private readonly IFileSystemService _fileSystemService;
        private readonly string _alternativeFilePath;
        /// <summary>
        /// Keyed by user identity; nothing removes entries, so each user's service lives as long as
        /// the factory.
        /// </summary>
        private readonly Dictionary<string, LiteDbService> _liteDbServiceByUser = new Dictionary<string, LiteDbService>();
        private LiteDbService _commonLiteDbService;
        private LiteDbService _userSessionLiteDbService;

        public LiteDbServiceFactory(IFileSystemInfo fileSystemInfo, IFileSystemService fileSystemService, string alternativeFilePath = null)
        {
            _ = Preconditions.ThrowIfNull(fileSystemInfo, nameof(fileSystemInfo));
            _ = Preconditions.ThrowIfNull(fileSystemService, nameof(fileSystemService));

            _fileSystemInfo = fileSystemInfo;
            _fileSystemService = fileSystemService;
            _alternativeFilePath = alternativeFilePath;
        }

        public ILiteDbService CreateCommonLiteDbService()
        {
            lock (_commonDatabaseLock)
            {
                // Doing the null check and the assignment under the lock means concurrent first
                // calls share one instance.
                _commonLiteDbService ??= new LiteDbService(_fileSystemInfo, _fileSystemService, constLiteDbCommonDatabaseName, _alternativeFilePath);
                return _commonLiteDbService;
            }
        }

        public ILiteDbService CreateUserLiteDbService(User user)
        {
            _ = Preconditions.ThrowIfNull(user, nameof(user));

            lock (_userDatabaseLock)
            {
                // Lookup is by identity string, so two User objects with the same identity get the
                // same service.
                if (_liteDbServiceByUser.TryGetValue(user.UserIdentity, out LiteDbService userLiteDbService))
                {
                    return userLiteDbService;
                }

                LiteDbService newUserLiteDbService = new LiteDbService(_fileSystemInfo, _fileSystemService, string.Format(constLiteDbUserDatabaseName, user.UserIdentity), _alternativeFilePath);
                // Adding inside the same lock keeps the check-then-add from racing into a
                // duplicate-key exception.
                _liteDbServiceByUser.Add(user.UserIdentity, newUserLiteDbService);
                return newUserLiteDbService;
            }
        }

        public ILiteDbService CreateUserSessionLiteDbService()
        {
            lock (_userSessionDatabaseLock)
            {
                _userSessionLiteDbService ??= new LiteDbService(_fileSystemInfo, _fileSystemService, constLiteDbUserSessionDatabaseName, _alternativeFilePath);
                return _userSessionLiteDbService;
            }
        }
    }
}
