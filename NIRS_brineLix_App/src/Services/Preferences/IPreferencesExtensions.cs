/*
 * Each method checks the preferences instance and the key for null, then passes the call on with
 * the user's UserIdentity instead of the User. The bool, int and string overloads of Store and
 * Load differ only in the value type they forward. No method here holds state, and none needs
 * another to be called first, so these wrappers add only the null checks and the identity lookup.
 */
using System.Diagnostics.CodeAnalysis;
using NIRS_brineLix_App.Models.User;

namespace NIRS_brineLix_App.Services.Preferences
{
    using User = NIRS_brineLix_App.Models.User.User;
    /// <summary>
    /// Overloads that take a User and scope each preference by UserIdentity. A null user maps to a
    /// null identity.
    /// </summary>
    public static class IPreferencesExtensions
    {
        public static bool Exists(this IPreferences @this, string key, User user = null)
        {
            // Only the preferences instance and the key are checked. Values, including a null
            // string, pass straight through.
            Preconditions.ThrowIfNull(@this, nameof(@this));
            // A null key throws here, before the preferences instance is reached, and every other
            // method repeats this same pair of checks.
            Preconditions.ThrowIfNull(key, nameof(key));

            // Calling with no user and calling with a user whose UserIdentity is null produce an
            // identical call with a null identity, so a caller cannot tell these two cases apart.
            return @this.Exists(key, user?.UserIdentity);
        }

        public static void Store(this IPreferences @this, string key, bool value, User user = null)
        {
            Preconditions.ThrowIfNull(@this, nameof(@this));
            Preconditions.ThrowIfNull(key, nameof(key));

            @this.Store(key, value, user?.UserIdentity);
        }

        public static void Store(this IPreferences @this, string key, int value, User user = null)
        {
            Preconditions.ThrowIfNull(@this, nameof(@this));
            Preconditions.ThrowIfNull(key, nameof(key));

            @this.Store(key, value, user?.UserIdentity);
        }

        public static void Store(this IPreferences @this, string key, string value, User user = null)
        {
            Preconditions.ThrowIfNull(@this, nameof(@this));
            Preconditions.ThrowIfNull(key, nameof(key));

            @this.Store(key, value, user?.UserIdentity);
        }

        public static bool Load(this IPreferences @this, string key, bool defaultValue, User user = null)
        {
            Preconditions.ThrowIfNull(@this, nameof(@this));
            Preconditions.ThrowIfNull(key, nameof(key));

            // The default is handed on unchanged, so what a missing entry yields is decided by the
            // callee and not here.
            return @this.Load(key, defaultValue, user?.UserIdentity);
        }

        public static int Load(this IPreferences @this, string key, int defaultValue, User user = null)
        {
            Preconditions.ThrowIfNull(@this, nameof(@this));
            Preconditions.ThrowIfNull(key, nameof(key));

            return @this.Load(key, defaultValue, user?.UserIdentity);
        }

        /// <summary>
        /// A non-null default guarantees a non-null result for nullable analysis.
        /// </summary>
        [return: NotNullIfNotNull("defaultValue")]
        public static string Load(this IPreferences @this, string key, string defaultValue, User user = null)
        {
            Preconditions.ThrowIfNull(@this, nameof(@this));
            Preconditions.ThrowIfNull(key, nameof(key));

            // A null default is allowed and forwarded as is, which leaves the result free to be
            // null.
            return @this.Load(key, defaultValue, user?.UserIdentity);
        }

        public static void Remove(this IPreferences @this, string key, User user = null)
        {
            Preconditions.ThrowIfNull(@this, nameof(@this));
            Preconditions.ThrowIfNull(key, nameof(key));

            @this.Remove(key, user?.UserIdentity);
        }
    }
}
