/*
 * Stores, loads and removes string secrets through Xamarin.Essentials SecureStorage. Each method
 * checks the key with Preconditions.ThrowIfNull first, and Store also checks the value. Store and
 * Load are awaited asynchronously, while Remove runs synchronously.
 */
using System.Threading.Tasks;
using NIRS_brineLix_App.Services.SecureStorage;
using Xamarin.Essentials;
using XamarinSecureStorage = Xamarin.Essentials.SecureStorage;

namespace NIRS_brineLix_App.Platform.Storage {
    public class SecureStorage : ISecureStorage {
        public async Task Store(string key, string value) {
            Preconditions.ThrowIfNull(key, nameof(key));
            Preconditions.ThrowIfNull(value, nameof(value));
            await XamarinSecureStorage.SetAsync(key, value);
        }

        public async Task<string> Load(string key) {
            Preconditions.ThrowIfNull(key, nameof(key));
            // Resolves to null when no entry exists for the key.
            return await XamarinSecureStorage.GetAsync(key);
        }

        public void Remove(string key) {
            Preconditions.ThrowIfNull(key, nameof(key));
            XamarinSecureStorage.Remove(key);
        }
    }
}
