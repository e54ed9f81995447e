// Stand-in for Xamarin.Essentials.SecureStorage: values kept in their own preferences file in the data folder.
using System.Threading.Tasks;

namespace Xamarin.Essentials
{
    public static class SecureStorage
    {
        private const string SharedName = "xamarin.essentials.securestorage";

        public static Task SetAsync(string key, string value)
        {
            Preferences.Set(key, value, SharedName);
            return Task.CompletedTask;
        }

        public static Task<string> GetAsync(string key) => Task.FromResult(Preferences.Get(key, null, SharedName));

        public static bool Remove(string key)
        {
            var existed = Preferences.ContainsKey(key, SharedName);
            Preferences.Remove(key, SharedName);
            return existed;
        }
    }
}
