/*
 * Stores one selectable option as plain text for JSON and LiteDB persistence, pairing a required
 * value with a free-form description.
 */
namespace NIRS_brineLix_App.Models.Metadata.Predefined.Raw
{
    using System;
    using LiteDB;
    using Newtonsoft.Json;

    public class RawOption : IEquatable<RawOption>
    {
        /// <summary>
        /// Both serializers build instances through this constructor, so the value guard runs even
        /// when stored data is loaded; the description is not checked.
        /// </summary>
        [JsonConstructor]
        [BsonCtor]
        public RawOption(string value, string description)
        {
            Preconditions.ThrowIfStringIsNullOrWhiteSpace(value, nameof(value));

            Value = value;
            Description = description;
        }

        [JsonProperty(nameof(Value))]
        [BsonField(nameof(Value))]
        public string Value { get; }

        [JsonProperty(nameof(Description))]
        [BsonField(nameof(Description))]
        public string Description { get; }

        public bool Equals(RawOption? other) => other is not null && (ReferenceEquals(this, other) || (Value == other.Value && Description == other.Description));

        public override bool Equals(object? obj) => Equals(obj as RawOption);

        public override int GetHashCode() => HashCode.Combine(Value, Description);
    }
}
