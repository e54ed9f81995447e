/*
 * Persisted numeric bounds for a raw parameter, stored through LiteDB and JSON; either bound may
 * be null.
 */
namespace NIRS_brineLix_App.Models.Metadata.Predefined.Raw
{
    using System;
    using LiteDB;
    using Newtonsoft.Json;

    public class RawRange : IEquatable<RawRange>
    {
        [BsonCtor]
        public RawRange()
        { }

        [JsonConstructor]
        public RawRange(double? minimum, double? maximum)
        {
            Minimum = minimum;
            Maximum = maximum;
        }

        [BsonField(nameof(Minimum))]
        [JsonProperty(nameof(Minimum))]
        public double? Minimum { get; private init; }

        [BsonField(nameof(Maximum))]
        [JsonProperty(nameof(Maximum))]
        public double? Maximum { get; private init; }

        /// <summary>
        /// The lifted nullable comparison treats two missing bounds as equal and a missing bound as
        /// unequal to any number, so a null Minimum differs from a Minimum of 0.
        /// </summary>
        public bool Equals(RawRange? other) => other is not null && (ReferenceEquals(this, other) || (Minimum == other.Minimum && Maximum == other.Maximum));

        public override bool Equals(object? obj) => Equals(obj as RawRange);

        public override int GetHashCode() => HashCode.Combine(Minimum, Maximum);
    }
}
