/*
 * Looks up a key in a ResourceDictionary and returns null instead of throwing when the key is
 * missing. The generic form also returns null when the stored value is not a T, so a missing key
 * and a wrong type look the same to callers.
 */
using NIRS_brineLix_App;
using Xamarin.Forms;

namespace NIRS_brineLix_Mobile.Extensions
{
    public static class ResourceDictionaryExtension
    {
        public static object GetOrNull(this ResourceDictionary @this, string key)
        {
            Preconditions.ThrowIfNull(@this, nameof(@this));
            Preconditions.ThrowIfNull(key,   nameof(key));

            return @this.TryGetValue(key, out object value) ? value : default;
        }

        public static T GetOrNull<T>(this ResourceDictionary @this, string key) where T : class
        {
            Preconditions.ThrowIfNull(@this, nameof(@this));
            Preconditions.ThrowIfNull(key,   nameof(key));

            return @this.TryGetValue(key, out object value) ? value as T : default;
        }
    }
}
