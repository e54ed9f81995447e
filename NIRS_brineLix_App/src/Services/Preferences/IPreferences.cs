/*
 * Stores and loads bool, int and string values by key, optionally within a named shared store.
 * Each load takes a default value, and keys can be tested for existence or removed.
 */
using System.Diagnostics.CodeAnalysis;

namespace NIRS_brineLix_App.Services.Preferences {

    public interface IPreferences {
        bool Exists(string key, string sharedName = default);

        void Store(string key, bool value, string sharedName = default);
        void Store(string key, int value, string sharedName = default);
        void Store(string key, string value, string sharedName = default);

        bool Load(string key, bool defaultValue, string sharedName = default);
        int Load(string key, int defaultValue, string sharedName = default);
        /// <summary>
        /// NotNullIfNotNull tells the compiler that the result is non-null whenever defaultValue is
        /// non-null.
        /// </summary>
        [return: NotNullIfNotNull("defaultValue")] string Load(string key, string defaultValue, string sharedName = default);

        void Remove(string key, string sharedName = default);
    }

}
