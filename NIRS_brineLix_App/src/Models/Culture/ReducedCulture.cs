using System;
using System.Globalization;
using Newtonsoft.Json;

namespace NIRS_brineLix_App.Models.Culture
{
    /// <summary>
    /// A culture reduced to its identity (the culture name, e.g. "de-DE") and a display name.
    /// Two instances are equal when their identities are.
    /// </summary>
    public class ReducedCulture : IEquatable<ReducedCulture>
    {
        public ReducedCulture(CultureInfo cultureInfo)
            : this(Preconditions.ThrowIfNull(cultureInfo, nameof(cultureInfo)).Name, cultureInfo.NativeName)
        {
        }

        [JsonConstructor]
        public ReducedCulture(string cultureIdentity, string? displayName)
        {
            CultureIdentity = Preconditions.ThrowIfNull(cultureIdentity, nameof(cultureIdentity));
            DisplayName = displayName ?? cultureIdentity;
        }

        [JsonProperty(nameof(CultureIdentity))]
        public string CultureIdentity { get; }

        [JsonProperty(nameof(DisplayName))]
        public string DisplayName { get; }

        public bool Equals(ReducedCulture? other) => other is not null && string.Equals(CultureIdentity, other.CultureIdentity, StringComparison.OrdinalIgnoreCase);

        public override bool Equals(object? obj) => Equals(obj as ReducedCulture);

        public override int GetHashCode() => StringComparer.OrdinalIgnoreCase.GetHashCode(CultureIdentity);

        public static bool operator ==(ReducedCulture? left, ReducedCulture? right) => left is null ? right is null : left.Equals(right);

        public static bool operator !=(ReducedCulture? left, ReducedCulture? right) => !(left == right);

        public override string ToString() => CultureIdentity;
    }
}
