// Stand-in for Xamarin.Essentials.FileSystem: the app context's files and cache folders, as on Android.
namespace Xamarin.Essentials
{
    public static class FileSystem
    {
        public static string AppDataDirectory => Platform.AppContext.FilesDir.AbsolutePath;

        public static string CacheDirectory => Platform.AppContext.CacheDir.AbsolutePath;
    }
}
