/*
 * Holds the spectral resolution standardization settings of a hardware setup. It is readable from
 * JSON through the marked constructor and from LiteDB through the private one, and compared by
 * those settings.
 */
using System;
using LiteDB;
using Newtonsoft.Json;

namespace NIRS_brineLix_App.Models.Hardware
{
    public class HardwareSetup : IEquatable<HardwareSetup>
    {
        [JsonConstructor]
        public HardwareSetup(
            SpectralResolutionStandardizationSettings srs)
        {
            SRS = srs;
        }

        [BsonCtor]
        private HardwareSetup() { }


        [BsonField("SRS")]
        [JsonProperty("SRS")]
        public SpectralResolutionStandardizationSettings SRS { get; private init; }

        #region Equality members

        public bool Equals(HardwareSetup? other)
        {
            if (other is null)
                return false;

            if (ReferenceEquals(this, other))
                return true;

            // Static object.Equals treats two null settings as equal and otherwise defers to the
            // settings' own Equals.
            return
                Equals(SRS, other.SRS);
        }

        public override bool Equals(object? obj)
        {
            return Equals(obj as HardwareSetup);
        }

        public override int GetHashCode()
        {
            return HashCode.Combine(
                SRS);
        }

        #endregion
    }
}
