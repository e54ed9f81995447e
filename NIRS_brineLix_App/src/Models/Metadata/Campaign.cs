/*
 * Models a campaign as an immutable record of name, closed flag and description, mapped to LiteDB
 * and Newtonsoft.Json under the same property names. Callers and JSON use the public constructor,
 * which rejects a null name or description, while LiteDB uses the private constructor and fills
 * the init setters. Equality, hashing, the operators and ToString rest on Name alone.
 */
using LiteDB;
using NIRS_brineLix_App.Extensions;
using Newtonsoft.Json;
using System;

namespace NIRS_brineLix_App.Models.Metadata
{
    public class Campaign : IEquatable<Campaign>, ILocalId
    {
        [JsonConstructor]
        public Campaign(string name, bool isClosed, string description)
        {
            Preconditions.ThrowIfNull(name, nameof(name));
            Preconditions.ThrowIfNull(description, nameof(description));

            Name = name;
            IsClosed = isClosed;
            Description = description;
        }

        [BsonCtor]
        private Campaign()
        {
            //NoOp
        }

        /// <summary>
        /// Filled from the LiteDB document id and kept out of JSON; it plays no part in equality.
        /// </summary>
        [BsonId, JsonIgnore]
        public int LocalId { get; private init; }

        [BsonField(nameof(Name)), JsonProperty(nameof(Name))]
        public string Name { get; private init; }

        [BsonField(nameof(IsClosed)), JsonProperty(nameof(IsClosed))]
        public bool IsClosed { get; private init; }

        [BsonField(nameof(Description)), JsonProperty(nameof(Description))]
        public string Description { get; private init; }

        /// <summary>
        /// Computed on each read and never stored; the null check covers objects built through the
        /// private constructor.
        /// </summary>
        [BsonIgnore, JsonIgnore]
        public bool IsDefaultCampaign => Name != null && Name.EqualsOrdinalIgnoreCase("NoCampaign");

        public bool Equals(Campaign other)
        {
            return other != null && Name == other.Name;
        }

        public override bool Equals(object obj)
        {
            return Equals(obj as Campaign);
        }

        public override int GetHashCode()
        {
            return Name.GetHashCode();
        }

        public override string ToString()
        {
            return Name;
        }

        public static bool operator ==(Campaign campaign1, Campaign campaign2)
        {
            return ReferenceEquals(campaign1, campaign2) || (campaign1 is not null && campaign1.Equals(campaign2));
        }

        /// <summary>
        /// Reaches Equals(Campaign) through the static object.Equals, so it always gives the
        /// opposite of ==, including when either side is null.
        /// </summary>
        public static bool operator !=(Campaign campaign1, Campaign campaign2)
        {
            return !ReferenceEquals(campaign1, campaign2) && (campaign1 is null || !Equals(campaign1, campaign2));
        }
    }
}
