/*
 * Supplies the app data, cache and public data directory paths. The first two come from
 * Xamarin.Essentials FileSystem, and the public path comes from the current Android activity.
 */
using Android.Content;
using Xamarin.Essentials;

namespace NIRS_brineLix_App.Platform.Storage {
    public class FileSystemInfo : Services.FileSystem.IFileSystemInfo {
        public string AppDataPath {
            get => FileSystem.AppDataDirectory;
        }

        public string PublicDataPath {
            get => GetPublicDataPath();
        }

        private string GetPublicDataPath() {
            // Passing null asks Android for the root of the app's external files area; the result
            // is null when that storage is not available.
            return Xamarin.Essentials.Platform.CurrentActivity.GetExternalFilesDir(null)?.AbsolutePath;
        }

        public string CachePath {
            get => FileSystem.CacheDirectory;
        }
    }
}
