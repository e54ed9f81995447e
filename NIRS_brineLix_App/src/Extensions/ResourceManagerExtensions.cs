/*
 * Looks up resource strings without throwing on a null name or a failed lookup; one method falls
 * back to an empty string, and the other reports success through a bool.
 */
using System.Diagnostics.CodeAnalysis;
using System.Resources;

namespace NIRS_brineLix_App.Extensions
{
    public static class ResourceManagerExtensions
    {
        public static string GetStringOrEmpty(this ResourceManager @this, string name)
        {
            Preconditions.ThrowIfNull(@this, nameof(@this));
            // A null name is answered without calling GetString, which throws for a null name.
            if (name == null)
            {
                return "";
            }

            // Any lookup exception, such as a missing resource manifest, is swallowed and mapped
            // to an empty string, as is a null result.
            try
            {
                return @this.GetString(name) ?? "";
            }
            catch
            {
                return "";
            }
        }

        public static bool TryGetString(
            this ResourceManager @this,
            string name,
            [MaybeNullWhen(false)] out string value)
        {
            Preconditions.ThrowIfNull(@this, nameof(@this));
            if (name == null)
            {
                value = default;
                return false;
            }

            try
            {
                value = @this.GetString(name);
                return value != null;
            }
            catch
            {
                value = default;
                return false;
            }
        }
    }
}
