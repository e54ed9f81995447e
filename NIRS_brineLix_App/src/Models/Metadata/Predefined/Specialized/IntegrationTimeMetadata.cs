/*
 * Defines the integration time metadata entry: a fixed key, a data type check, a factory that
 * turns allowed times into options, and an extension method that recognises an entry by its key.
 */
using System;
using System.Collections.Generic;
using NIRS_brineLix_App.Localization;
using NIRS_brineLix_App.Models.DisplayTemplate.DataTypes;

namespace NIRS_brineLix_App.Models.Metadata.Predefined.Specialized
{
    public static class IntegrationTimeMetadata
    {
        public const string Key = "DeviceIntegrationTime";

        /// <summary>
        /// Only the int data type (with or without options) can carry an integration time; null and
        /// any other type are rejected.
        /// </summary>
        public static bool ValidateDataType(DataTypeIdentifier? identifier)
        {
            switch (identifier)
            {
                case DataTypeIdentifier.Int:
                    return true;

                default:
                    return false;
            }
        }

        /// <summary>
        /// Each value becomes an option labelled with its own text, in input order, so 100 yields
        /// value 100 shown as 100, and an empty sequence yields no options.
        /// </summary>
        public static IPredefinedMetadata CreatePredefined(IEnumerable<int> allowedIntegrationTimes)
        {
            Preconditions.ThrowIfNull(allowedIntegrationTimes, nameof(allowedIntegrationTimes));

            var builder = OptionsMetadata.CreateBuilder<int>(IntType.Instance, Key, AppResources.IntegrationTime, AppResources.S, null, false);

            foreach (var integrationTime in allowedIntegrationTimes)
            {
                builder.AddOption(integrationTime, $"{integrationTime}");
            }

            return builder.Build();
        }

        public static bool IsIntegrationTime(this IPredefinedMetadata @this)
        {
            Preconditions.ThrowIfNull(@this, nameof(@this));

            // The match ignores case, so a key spelled deviceintegrationtime also counts.
            return @this.Key.Equals(IntegrationTimeMetadata.Key, StringComparison.OrdinalIgnoreCase);
        }
    }
}
