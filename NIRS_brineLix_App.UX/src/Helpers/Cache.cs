/*
 * Gives subclasses a cache that ClearCache empties whenever the injected user manager reports that
 * the current user changed.
 */
using NIRS_brineLix_App.UX.Helpers.User;

namespace NIRS_brineLix_App.UX.Helpers
{
    public abstract class Cache : ICache
    {
        public Cache(IUserManager userManager)
        {
            userManager.CurrentUserChanged += (sender, e) =>
            {
                ClearCache();
            };
        }

        public abstract void ClearCache();
    }
}
