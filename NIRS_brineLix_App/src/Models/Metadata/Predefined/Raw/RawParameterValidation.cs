/*
 * Persisted validation rules for a raw parameter: an optional list of allowed options and an
 * optional numeric range, either of which may be null.
 */
namespace NIRS_brineLix_App.Models.Metadata.Predefined.Raw
{
    using System;
    using System.Collections.Generic;
    using LiteDB;
    using Models.Collections;
    using Newtonsoft.Json;

    public class RawParameterValidation : IEquatable<RawParameterValidation>
    {
        /// <summary>
        /// Used by LiteDB; both rules stay null until the private init accessors fill them.
        /// </summary>
        [BsonCtor]
        public RawParameterValidation()
        {
        }

        [JsonConstructor]
        public RawParameterValidation(List<RawOption> options, RawRange range)
        {
            Options = options;
            Range = range;
        }

        [BsonField(nameof(Options))]
        [JsonProperty(nameof(Options))]
        public List<RawOption>? Options { get; private init; }

        [BsonField(nameof(Range))]
        [JsonProperty(nameof(Range))]
        public RawRange? Range { get; private init; }

        /// <summary>
        /// Compares Options through the Enumerables helper and Range through the static
        /// object.Equals, which tolerates null on either side and otherwise calls RawRange.Equals.
        /// </summary>
        public bool Equals(RawParameterValidation? other) => other is not null && (ReferenceEquals(this, other) || (Enumerables.Equals(Options, other.Options) && Equals(Range, other.Range)));

        public override bool Equals(object? obj) => Equals(obj as RawParameterValidation);

        public override int GetHashCode() => HashCode.Combine(Enumerables.GetHashCode(Options), Range);
    }
}
