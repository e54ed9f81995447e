// Stand-in for Xamarin.Essentials.Preferences: one JSON file per shared name under the app's data folder
// (shared_prefs, as on Android).
using System;
using System.Collections.Generic;
using System.IO;
using Newtonsoft.Json;

namespace Xamarin.Essentials
{
    public static class Preferences
    {
        private static readonly object Gate = new object();

        // Stored strings stay strings, even where they look like dates.
        private static readonly JsonSerializerSettings Settings = new JsonSerializerSettings { DateParseHandling = DateParseHandling.None };

        public static bool ContainsKey(string key, string sharedName = null) => Read(sharedName).ContainsKey(key);

        public static void Remove(string key, string sharedName = null) => Change(sharedName, values => values.Remove(key));

        public static string Get(string key, string defaultValue, string sharedName = null) => Get<string>(key, defaultValue, sharedName);

        public static bool Get(string key, bool defaultValue, string sharedName = null) => Get<bool>(key, defaultValue, sharedName);

        public static int Get(string key, int defaultValue, string sharedName = null) => Get<int>(key, defaultValue, sharedName);

        public static void Set(string key, string value, string sharedName = null) => Put(key, value, sharedName);

        public static void Set(string key, bool value, string sharedName = null) => Put(key, value, sharedName);

        public static void Set(string key, int value, string sharedName = null) => Put(key, value, sharedName);

        private static T Get<T>(string key, T defaultValue, string sharedName) =>
            Read(sharedName).TryGetValue(key, out var value) ? (T)Convert.ChangeType(value, typeof(T)) : defaultValue;

        private static void Put(string key, object value, string sharedName) =>
            Change(sharedName, values =>
            {
                // As on Android, storing null removes the key.
                if (value is null)
                    values.Remove(key);
                else
                    values[key] = value;
            });

        private static void Change(string sharedName, Action<Dictionary<string, object>> change)
        {
            lock (Gate)
            {
                var values = Read(sharedName);
                change(values);
                File.WriteAllText(PathOf(sharedName), JsonConvert.SerializeObject(values));
            }
        }

        private static Dictionary<string, object> Read(string sharedName)
        {
            lock (Gate)
            {
                var path = PathOf(sharedName);
                return File.Exists(path)
                    ? JsonConvert.DeserializeObject<Dictionary<string, object>>(File.ReadAllText(path), Settings)
                    : new Dictionary<string, object>();
            }
        }

        private static string PathOf(string sharedName)
        {
            var folder = Path.Combine(Platform.AppContext.DataDir.AbsolutePath, "shared_prefs");
            Directory.CreateDirectory(folder);
            return Path.Combine(folder, (sharedName ?? "xamarin.essentials") + ".json");
        }
    }
}
