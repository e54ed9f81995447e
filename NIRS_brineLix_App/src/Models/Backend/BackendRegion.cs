/*
 * Defines a closed set of backend regions, each a singleton in a public static field, that selects
 * the backend configuration and app culture to use and supplies a display name. TryParse maps a
 * string to one of those fields by reflection, so the text must match a field name such as
 * "China". Equality compares identifiers ignoring case. The private constructor means only the
 * nested region types can derive from this class.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Reflection;
using NIRS_brineLix_App.Extensions;
using NIRS_brineLix_App.Localization;
using NIRS_brineLix_App.Models.Culture;
using NIRS_brineLix_App.Repositories.BackendSettings;
using NIRS_brineLix_App.Services.Culture;

namespace NIRS_brineLix_App.Models.Backend
{
    public abstract class BackendRegion : IEquatable<BackendRegion>
    {
        public static BackendRegion Global = new GlobalBackendRegion(nameof(AppResources.Global));
        public static BackendRegion China = new ChinaBackendRegion(nameof(AppResources.China));

        public abstract BackendConfiguration GetConfiguration(IBackendSettingsRepository backendSettingsRepository);
        public abstract ReducedCulture GetCulture(ICultureService cultureService);

        public abstract override string ToString();

        public static bool TryParse([NotNullWhen(true)] string? value, [MaybeNullWhen(false)] out BackendRegion result)
        {
            if (value == null)
            {
                result = null;
                return false;
            }

            // IgnoreCase is not passed, so the field name must match exactly: "china" fails here
            // even though Equals would treat it as China.
            var foundField = typeof(BackendRegion).GetField(value, BindingFlags.Public | BindingFlags.Static);

            // Rejects public static members of other types, so with the fields shown only "Global"
            // and "China" succeed.
            if (foundField == null || foundField.FieldType != typeof(BackendRegion))
            {
                result = null;
                return false;
            }

            // Static fields are read with a null instance.
            var foundValue = (BackendRegion?)foundField.GetValue(null);

            if (foundValue == null)
            {
                result = null;
                return false;
            }

            result = foundValue;

            return true;
        }

        /// <summary>
        /// Throws for a null or whitespace identifier, so Equals and GetHashCode can dereference
        /// Identifier without a check.
        /// </summary>
        private BackendRegion(string identifier)
        {
            Preconditions.ThrowIfStringIsNullOrWhiteSpace(identifier, nameof(identifier));

            Identifier = identifier;
        }

        public string Identifier { get; }

        public bool Equals(BackendRegion? other)
        {
            return other != null && other.Identifier.EqualsOrdinalIgnoreCase(Identifier);
        }

        public override bool Equals(object obj)
        {
            return Equals(obj as BackendRegion);
        }

        public override int GetHashCode()
        {
            return Identifier.GetHashCode();
        }

        /// <summary>
        /// object.Equals returns true when both sides are null and false when only one is;
        /// otherwise it calls the Equals override.
        /// </summary>
        public static bool operator ==(BackendRegion? left, BackendRegion? right)
        {
            return object.Equals(left, right);
        }

        public static bool operator !=(BackendRegion? left, BackendRegion? right)
        {
            return !object.Equals(left, right);
        }

        private class GlobalBackendRegion : BackendRegion
        {
            public GlobalBackendRegion(string key) : base(key)
            {
            }

            public override BackendConfiguration GetConfiguration(IBackendSettingsRepository backendSettingsRepository)
            {
                Preconditions.ThrowIfNull(backendSettingsRepository, nameof(backendSettingsRepository));

                return backendSettingsRepository.GlobalConfiguration;
            }

            public override ReducedCulture GetCulture(ICultureService cultureService)
            {
                Preconditions.ThrowIfNull(cultureService, nameof(cultureService));

                // The global region follows the app's default culture rather than a fixed one.
                return cultureService.DefaultAppCulture;
            }

            public override string ToString()
            {
                // The name comes from the resource class's own culture lookup, unlike China, which
                // is pinned below.
                return AppResources.Global;
            }
        }

        private class ChinaBackendRegion : BackendRegion
        {
            public ChinaBackendRegion(string key) : base(key)
            {
            }

            public override BackendConfiguration GetConfiguration(IBackendSettingsRepository backendSettingsRepository)
            {
                Preconditions.ThrowIfNull(backendSettingsRepository, nameof(backendSettingsRepository));

                return backendSettingsRepository.ChinaConfiguration;
            }

            public override ReducedCulture GetCulture(ICultureService cultureService)
            {
                Preconditions.ThrowIfNull(cultureService, nameof(cultureService));

                // The culture is fixed to Simplified Chinese whatever the service's default is,
                // and a new ReducedCulture is built on each call.
                return new ReducedCulture(s_cultureInfo);
            }

            private static readonly CultureInfo s_cultureInfo = CultureInfo.GetCultureInfo("zh-Hans");

            public override string ToString()
            {
                // Returns the China label from the zh-Hans resources; if that lookup yields null,
                // it falls back to the normal resource property.
                return AppResources.ResourceManager.GetString(nameof(AppResources.China), s_cultureInfo) ?? AppResources.China;
            }
        }
    }
}
