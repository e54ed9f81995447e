// Stand-in for Xamarin.Essentials.DeviceInfo and DevicePlatform: the app runs as its Android head on this
// machine, whose maker, model and OS version are reported.
using System;
using System.IO;

namespace Xamarin.Essentials
{
    public readonly struct DevicePlatform
    {
        private readonly string _name;

        private DevicePlatform(string name)
        {
            _name = name;
        }

        public static DevicePlatform Android { get; } = new DevicePlatform("Android");

        public override string ToString() => _name ?? "";
    }

    public static class DeviceInfo
    {
        public static string Manufacturer => Dmi("sys_vendor") ?? "unknown";

        public static string Model => Dmi("product_name") ?? Environment.MachineName;

        public static DevicePlatform Platform => DevicePlatform.Android;

        public static string VersionString => Environment.OSVersion.Version.ToString();

        private static string Dmi(string name)
        {
            var path = Path.Combine("/sys/class/dmi/id", name);
            var value = File.Exists(path) ? File.ReadAllText(path).Trim() : null;
            return string.IsNullOrEmpty(value) ? null : value;
        }
    }
}
