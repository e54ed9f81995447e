using System.Threading.Tasks;
using NIRS_brineLix_App.Platform.Storage;
using Xunit;

namespace NIRSbrineLix.Tests.Platform
{
    public class StorageTests
    {
        [Fact]
        public void PreferencesAreKeptPerUser()
        {
            var preferences = new Preferences();
            string anna = PlatformData.Unique("anna"), ben = PlatformData.Unique("ben");

            preferences.Store("DefaultSpectrometerId", "D01-7", anna);
            preferences.Store("Count", 3, anna);
            preferences.Store("Seen", true, anna);

            Assert.Equal("D01-7", new Preferences().Load("DefaultSpectrometerId", null, anna));
            Assert.Equal(3, preferences.Load("Count", 0, anna));
            Assert.True(preferences.Load("Seen", false, anna));
            Assert.False(preferences.Exists("DefaultSpectrometerId", ben));
            Assert.Equal("none", preferences.Load("DefaultSpectrometerId", "none", ben));

            preferences.Remove("DefaultSpectrometerId", anna);
            Assert.False(preferences.Exists("DefaultSpectrometerId", anna));
            Assert.True(preferences.Exists("Count", anna));
        }

        [Fact]
        public async Task SecureStorageRoundTrip()
        {
            var storage = new SecureStorage();
            var key = PlatformData.Unique("AppRegistration.");

            await storage.Store(key, "private-key");
            Assert.Equal("private-key", await new SecureStorage().Load(key));

            storage.Remove(key);
            Assert.Null(await storage.Load(key));
        }
    }
}
