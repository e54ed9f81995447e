/*
 * Persisted, untyped form of one metadata parameter. It carries the key, type, unit, display name,
 * raw value, validation rules and optional flag for JSON and LiteDB storage.
 */
namespace NIRS_brineLix_App.Models.Metadata.Predefined.Raw
{
    using System;
    using LiteDB;
    using Newtonsoft.Json;

    public class RawParameter : IEquatable<RawParameter>
    {
        /// <summary>
        /// JSON deserialization goes through this constructor and its key and type guards. LiteDB
        /// uses the private parameterless constructor below and fills the properties through their
        /// private init accessors, so those guards do not run for LiteDB-loaded data.
        /// </summary>
        [JsonConstructor]
        public RawParameter(string key, string type, string unit, string displayName, object value, RawParameterValidation validation, bool isOptional)
        {
            Preconditions.ThrowIfStringIsNullOrWhiteSpace(key, nameof(key));
            Preconditions.ThrowIfStringIsNullOrWhiteSpace(type, nameof(type));

            Key = key;
            Type = type;
            Unit = unit;
            DisplayName = displayName;
            Value = value;
            Validation = validation;
            IsOptional = isOptional;
        }

        [BsonCtor]
        private RawParameter()
        { }

        [BsonField(nameof(Key))]
        [JsonProperty(nameof(Key))]
        public string Key { get; private init; }

        [BsonField(nameof(Type))]
        [JsonProperty(nameof(Type))]
        public string Type { get; private init; }

        [BsonField(nameof(Unit))]
        [JsonProperty(nameof(Unit))]
        public string Unit { get; private init; }

        [BsonField(nameof(DisplayName))]
        [JsonProperty(nameof(DisplayName))]
        public string DisplayName { get; private init; }

        /// <summary>
        /// Typed as object and not interpreted by this class.
        /// </summary>
        [BsonField(nameof(Value))]
        [JsonProperty(nameof(Value))]
        public object Value { get; private init; }

        [BsonField(nameof(Validation))]
        [JsonProperty(nameof(Validation))]
        public RawParameterValidation Validation { get; private init; }

        [BsonField(nameof(IsOptional))]
        [JsonProperty(nameof(IsOptional))]
        public bool IsOptional { get; private init; }

        /// <summary>
        /// Value is not part of the comparison, and GetHashCode leaves it out as well, so two
        /// parameters that differ only in their value are equal and hash alike. Validation uses the
        /// static object.Equals, which treats two nulls as equal.
        /// </summary>
        public bool Equals(RawParameter? other) =>
            other is not null
            && (
                ReferenceEquals(this, other)
                || (
                    Key == other.Key
                    && Type == other.Type
                    && Unit == other.Unit
                    && DisplayName == other.DisplayName
                    && Equals(Validation, other.Validation)
                    && IsOptional == other.IsOptional
                )
            );

        public override bool Equals(object? obj) => Equals(obj as RawParameter);

        public override int GetHashCode() => HashCode.Combine(Key, Type, DisplayName, Unit, Validation, IsOptional);
    }
}
