/*
 * Models a sample as an immutable identifier plus the kind of identifier, such as the QR code
 * constant, mapped to LiteDB and Newtonsoft.Json under the property names. The public constructor
 * rejects null arguments, while LiteDB builds instances through the private constructor and init
 * setters. Equality, hashing, the operators and ToString use Identifier only.
 */
using LiteDB;
using Newtonsoft.Json;
using System;

namespace NIRS_brineLix_App.Models.Metadata
{
    public class Sample : IEquatable<Sample>
    {
        public const string QRCodeIdentifierType = "QR code";

        [JsonConstructor]
        public Sample(string identifier, string identifierType)
        {
            Preconditions.ThrowIfNull(identifier, nameof(identifier));
            Preconditions.ThrowIfNull(identifierType, nameof(identifierType));

            Identifier = identifier;
            IdentifierType = identifierType;
        }

        [BsonCtor]
        private Sample()
        {
            //NoOp
        }

        [BsonField(nameof(Identifier)), JsonProperty(nameof(Identifier))]
        public string Identifier { get; private init; }

        [BsonField(nameof(IdentifierType)), JsonProperty(nameof(IdentifierType))]
        public string IdentifierType { get; private init; }

        /// <summary>
        /// IdentifierType is ignored, so the same identifier under two types counts as one sample.
        /// </summary>
        public bool Equals(Sample other)
        {
            return other != null && Identifier == other.Identifier;
        }

        public override bool Equals(object obj)
        {
            return Equals(obj as Sample);
        }

        public override int GetHashCode()
        {
            return Identifier.GetHashCode();
        }

        public override string ToString()
        {
            return Identifier;
        }

        public static bool operator ==(Sample sample1, Sample sample2)
        {
            return ReferenceEquals(sample1, sample2) || (sample1 is not null && sample1.Equals(sample2));
        }

        /// <summary>
        /// Goes through the static object.Equals into Equals(Sample), so the result is always the
        /// opposite of ==.
        /// </summary>
        public static bool operator !=(Sample sample1, Sample sample2)
        {
            return !ReferenceEquals(sample1, sample2) && (sample1 is null || !Equals(sample1, sample2));
        }
    }
}
