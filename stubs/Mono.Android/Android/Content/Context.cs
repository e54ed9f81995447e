// Stand-in for Android.Content.Context (Mono.Android): the app's folders, kept under the data folder that
// NIRS_DATA_DIR names (default: nirs-brinelix in the temp folder), its resources, its system services and the
// app's broadcast receivers (a broadcast reaches them on the sender's thread); the app's package is the program's name.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using Android.Bluetooth;
using Android.Content.Res;
using Android.Locations;

namespace Android.Content
{
    public abstract class Context : Java.Lang.Object
    {
        public const string BluetoothService = "bluetooth";
        public const string LocationService = "location";

        private static readonly string Root = string.IsNullOrEmpty(Environment.GetEnvironmentVariable("NIRS_DATA_DIR"))
            ? Path.Combine(Path.GetTempPath(), "nirs-brinelix")
            : Environment.GetEnvironmentVariable("NIRS_DATA_DIR");

        private static readonly BluetoothManager Bluetooth = new BluetoothManager();
        private static readonly LocationManager Location = new LocationManager();
        private static readonly List<(BroadcastReceiver receiver, IntentFilter filter)> Receivers =
            new List<(BroadcastReceiver receiver, IntentFilter filter)>();

        public Resources Resources { get; } = new Resources();

        public string PackageName => Assembly.GetEntryAssembly()?.GetName().Name;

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

        public Intent RegisterReceiver(BroadcastReceiver receiver, IntentFilter filter)
        {
            lock (Receivers)
                Receivers.Add((receiver, filter));
            return null;
        }

        public void UnregisterReceiver(BroadcastReceiver receiver)
        {
            lock (Receivers)
            {
                if (Receivers.RemoveAll(r => r.receiver == receiver) == 0)
                    throw new ArgumentException("Receiver not registered: " + receiver);
            }
        }

        public void SendBroadcast(Intent intent)
        {
            List<BroadcastReceiver> targets;
            lock (Receivers)
                targets = Receivers.Where(r => r.filter.HasAction(intent.Action)).Select(r => r.receiver).Distinct().ToList();
            foreach (var receiver in targets)
                receiver.OnReceive(this, intent);
        }

        private static Java.IO.File Folder(string relativePath)
        {
            var path = Path.GetFullPath(Path.Combine(Root, relativePath));
            Directory.CreateDirectory(path);
            return new Java.IO.File(path);
        }
    }
}
