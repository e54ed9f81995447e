/*
 * Persisted form of a predefined metadata template: a named identity plus its list of raw
 * parameters, stored in LiteDB and exchanged as JSON.
 */
namespace NIRS_brineLix_App.Models.Metadata.Predefined.Raw
{
    using System;
    using System.Collections.Generic;
    using LiteDB;
    using Models.Collections;
    using Newtonsoft.Json;

    public class RawPredefinedMetadataTemplate : IEquatable<RawPredefinedMetadataTemplate>
    {
        /// <summary>
        /// Only this JSON path runs the identity guard; LiteDB builds instances through the private
        /// constructor below.
        /// </summary>
        [JsonConstructor]
        public RawPredefinedMetadataTemplate(string identity, List<RawParameter> parameters)
        {
            Preconditions.ThrowIfStringIsNullOrWhiteSpace(identity, nameof(identity));

            Identity = identity;
            Parameters = parameters;
        }

        [BsonCtor]
        private RawPredefinedMetadataTemplate()
        { }

        /// <summary>
        /// The database key exists only for LiteDB. It is excluded from JSON and from Equals and
        /// GetHashCode, so the same template stored under different ids still compares equal.
        /// </summary>
        [BsonId]
        [JsonIgnore]
        public int LocalId { get; private init; }

        [BsonField(nameof(Identity))]
        [JsonProperty(nameof(Identity))]
        public string Identity { get; private init; }

        [BsonField(nameof(Parameters))]
        [JsonProperty(nameof(Parameters))]
        public List<RawParameter> Parameters { get; private init; }

        public bool Equals(RawPredefinedMetadataTemplate? other) => other is not null && (ReferenceEquals(this, other) || (Identity == other.Identity && Enumerables.Equals(Parameters, other.Parameters)));

        public override bool Equals(object? obj) => Equals(obj as RawPredefinedMetadataTemplate);

        public override int GetHashCode() => HashCode.Combine(Identity, Enumerables.GetHashCode(Parameters));
    }
}
