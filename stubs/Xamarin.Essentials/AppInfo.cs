// Stand-in for Xamarin.Essentials.AppInfo and VersionTracking: name and version of the program that runs the app
// (its entry assembly); the version history is kept in preferences as on a phone.
using System;
using System.Linq;
using System.Reflection;

namespace Xamarin.Essentials
{
    public static class AppInfo
    {
        private static Assembly Program => Assembly.GetEntryAssembly() ?? typeof(AppInfo).Assembly;

        public static string Name => Program.GetCustomAttribute<AssemblyProductAttribute>()?.Product ?? Program.GetName().Name;

        public static string VersionString => Program.GetName().Version.ToString(3);

        public static string BuildString => Program.GetName().Version.Revision.ToString();

        public static void ShowSettingsUI() => Console.WriteLine($"[settings] would open the app settings of {Name}");
    }

    public static class VersionTracking
    {
        private const string SharedName = "xamarin.essentials.versiontracking";

        public static void Track()
        {
            Add("VersionTracking.Versions", AppInfo.VersionString);
            Add("VersionTracking.Builds", AppInfo.BuildString);
        }

        private static void Add(string key, string value)
        {
            var history = Preferences.Get(key, "", SharedName).Split(new[] { '|' }, StringSplitOptions.RemoveEmptyEntries);
            if (!history.Contains(value))
                Preferences.Set(key, string.Join("|", history.Append(value)), SharedName);
        }
    }
}
