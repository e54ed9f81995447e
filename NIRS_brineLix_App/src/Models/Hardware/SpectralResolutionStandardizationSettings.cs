/*
 * Holds the coefficients, target FWHM and repeat boundary used for spectral resolution
 * standardization, mapped to JSON and LiteDB under the same field names. Equality and hashing
 * cover all three values, with the coefficient list passed to the Enumerables helpers.
 */
using System;
using System.Collections.Generic;
using LiteDB;
using Newtonsoft.Json;
using NIRS_brineLix_App.Models.Collections;

namespace NIRS_brineLix_App.Models.Hardware
{
    public class SpectralResolutionStandardizationSettings : IEquatable<SpectralResolutionStandardizationSettings>
    {
        [JsonConstructor]
        public SpectralResolutionStandardizationSettings(
            List<double> coefficients,
            double targetFWHM,
            int repeatBoundary)
        {
            // The caller's list is stored as is, so later changes made to it also change these
            // settings and their hash code.
            Coefficients = coefficients;
            TargetFWHM = targetFWHM;
            RepeatBoundary = repeatBoundary;
        }

        [BsonCtor]
        private SpectralResolutionStandardizationSettings() { }


        [BsonField("Coefficients")]
        [JsonProperty("Coefficients")]
        public List<double> Coefficients { get; private init; }

        [BsonField("TargetFWHM")]
        [JsonProperty("TargetFWHM")]
        public double TargetFWHM { get; private init; }

        [BsonField("RepeatBoundary")]
        [JsonProperty("RepeatBoundary")]
        public int RepeatBoundary { get; private init; }

        #region Equality members

        public bool Equals(SpectralResolutionStandardizationSettings? other)
        {
            if (other is null)
                return false;

            if (ReferenceEquals(this, other))
                return true;

            // Coefficients go through the Enumerables helper; TargetFWHM is compared exactly, so
            // values differing only by rounding, such as 0.1 + 0.2 and 0.3, are unequal.
            return
                Enumerables.Equals<double>(Coefficients, other.Coefficients) &&
                TargetFWHM == other.TargetFWHM &&
                RepeatBoundary == other.RepeatBoundary;
        }

        public override bool Equals(object? obj)
        {
            return Equals(obj as SpectralResolutionStandardizationSettings);
        }

        public override int GetHashCode()
        {
            return HashCode.Combine(
                Enumerables.GetHashCode<double>(Coefficients),
                TargetFWHM,
                RepeatBoundary);
        }

        #endregion
    }
}
