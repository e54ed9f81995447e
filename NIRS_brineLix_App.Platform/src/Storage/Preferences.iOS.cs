/*
 * Wraps Xamarin.Essentials Preferences for bool, int and string values, calling
 * Preconditions.ThrowIfNull on the key before every call and passing the optional shared store
 * name through unchanged.
 */
using System.Diagnostics.CodeAnalysis;
using NIRS_brineLix_App.Services.Preferences;
using Xamarin.Essentials;
using XamarinPreferences = Xamarin.Essentials.Preferences;

namespace NIRS_brineLix_App.Platform.Storage {
    public class Preferences : IPreferences {
        /// <summary>
        /// sharedName picks a named preferences container, and null uses the default one, so a key
        /// stored under one name is not seen under another.
        /// </summary>
        public bool Exists(string key, string sharedName = null) {
            Preconditions.ThrowIfNull(key, nameof(key));
            return XamarinPreferences.ContainsKey(key, sharedName);
        }

        public void Store(string key, bool value, string sharedName = null) {
            Preconditions.ThrowIfNull(key, nameof(key));
            XamarinPreferences.Set(key, value, sharedName);
        }

        public void Store(string key, int value, string sharedName = null) {
            Preconditions.ThrowIfNull(key, nameof(key));
            XamarinPreferences.Set(key, value, sharedName);
        }

        public void Store(string key, string value, string sharedName = null) {
            Preconditions.ThrowIfNull(key, nameof(key));
            XamarinPreferences.Set(key, value, sharedName);
        }

        /// <summary>
        /// Returns defaultValue when the key is absent. The type of defaultValue picks the
        /// overload, so Load("x", false) reads a bool and Load("x", 0) reads an int.
        /// </summary>
        public bool Load(string key, bool defaultValue, string sharedName = null) {
            Preconditions.ThrowIfNull(key, nameof(key));
            return XamarinPreferences.Get(key, defaultValue, sharedName);
        }

        public int Load(string key, int defaultValue, string sharedName = null) {
            Preconditions.ThrowIfNull(key, nameof(key));
            return XamarinPreferences.Get(key, defaultValue, sharedName);
        }

        /// <summary>
        /// Tells nullable analysis that a non-null defaultValue gives a non-null result, since a
        /// missing key returns that default.
        /// </summary>
        [return: NotNullIfNotNull("defaultValue")]
        public string Load(string key, string defaultValue, string sharedName = null) {
            Preconditions.ThrowIfNull(key, nameof(key));
            return XamarinPreferences.Get(key, defaultValue, sharedName);
        }

        public void Remove(string key, string sharedName = null) {
            Preconditions.ThrowIfNull(key, nameof(key));
            XamarinPreferences.Remove(key, sharedName);
        }
    }
}
