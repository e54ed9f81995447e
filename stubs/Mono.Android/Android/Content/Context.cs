// Stand-in for Android.Content.Context (Mono.Android): the app's folders, kept under the data folder that
// NIRS_DATA_DIR names (default: nirs-brinelix in the temp folder), its resources and its system services.
using System;
using System.IO;
using Android.Bluetooth;
using Android.Content.Res;
using Android.Locations;

namespace Android.Content
{
    public abstract class Context
    {
        public const string BluetoothService = "bluetooth";
        public const string LocationService = "location";

        private static readonly string Root = string.IsNullOrEmpty(Environment.GetEnvironmentVariable("NIRS_DATA_DIR"))
            ? Path.Combine(Path.GetTempPath(), "nirs-brinelix")
            : Environment.GetEnvironmentVariable("NIRS_DATA_DIR");

        private static readonly BluetoothManager Bluetooth = new BluetoothManager();
        private static readonly LocationManager Location = new LocationManager();

        public Resources Resources { get; } = new Resources();

        public Java.IO.File DataDir => Folder("");

        public Java.IO.File FilesDir => Folder("files");

        public Java.IO.File CacheDir => Folder("cache");

        public Java.IO.File GetExternalFilesDir(string type) => Folder(Path.Combine("external", "files", type ?? ""));

        public object GetSystemService(string name) =>
            name switch
            {
                BluetoothService => Bluetooth,
                LocationService => Location,
                _ => null
            };

        private static Java.IO.File Folder(string relativePath)
        {
            var path = Path.GetFullPath(Path.Combine(Root, relativePath));
            Directory.CreateDirectory(path);
            return new Java.IO.File(path);
        }
    }
}
