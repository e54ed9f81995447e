/*
 * Describes a use case record that is stored in LiteDB and read from JSON, with separate field
 * names where the two mappings differ. JSON goes through the public constructor, which checks the
 * identity, title, short name and scan count, while LiteDB builds records through the private
 * parameterless constructor, where those checks do not run. There are two notions of equality:
 * Equals and GetHashCode compare every data field except LocalId, while IdentityEquals and
 * EqualityExpression compare only UseCaseIdentity.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Linq.Expressions;
using LiteDB;
using NIRS_brineLix_App.Extensions;
using NIRS_brineLix_App.Models.Scorer;
using Newtonsoft.Json;

namespace NIRS_brineLix_App.Models.UseCase
{
    public class UseCase : ILocalId, IEquatable<UseCase>, IIdentityEquatable<UseCase>
    {
        public const string CalibrationIdentity = "None";
        public const string DataCollectionIdentity = "DataCollection";
        public const string CarpetsIdentitySegment = "PLA-CRP";

        /// <summary>
        /// Ordinal, case-insensitive match against the whole string, so "datacollection" matches
        /// but "DataCollection-2" does not.
        /// </summary>
        public static bool IsDataCollectionIdentity(string identity)
        {
            return identity.EqualsOrdinalIgnoreCase(DataCollectionIdentity);
        }

        /// <summary>
        /// Case-sensitive ordinal substring test, so the segment may sit anywhere in the identity,
        /// e.g. "X-PLA-CRP-1" matches but "x-pla-crp-1" does not.
        /// </summary>
        public static bool IsCarpetsIdentity(string identity)
        {
            return identity.Contains(CarpetsIdentitySegment);
        }

        /// <summary>
        /// Returned as an expression tree rather than a delegate, so a query provider can translate
        /// the identity comparison; the identity is read from the captured comparison object.
        /// </summary>
        public static Expression<Func<UseCase, bool>> EqualityExpression(UseCase comparativeValue)
        {
            return useCase => useCase.UseCaseIdentity == comparativeValue.UseCaseIdentity;
        }

        /// <summary>
        /// Checks only that the identity is not null or whitespace, that title and short name are
        /// not null, and that the scan count is positive; the other strings and the three scorer
        /// values are stored as given, null included.
        /// </summary>
        [JsonConstructor]
        public UseCase(string useCaseIdentity, string title, string shortName, string shortDescription, string description, string spectrometerTypes, string version, int numberOfScans,
            string? scorerIdentity, string? scorerBuildId, bool? scorerIsDownloadable, string pictureBlobReference, string displayTemplateIdentity, string predefinedMetadataTemplateIdentity)
        {
            Preconditions.ThrowIfStringIsNullOrWhiteSpace(useCaseIdentity, nameof(useCaseIdentity));
            Preconditions.ThrowIfNull(title, nameof(title));
            Preconditions.ThrowIfNull(shortName, nameof(shortName));
            Preconditions.ThrowIfIntIsNonPositive(numberOfScans, nameof(numberOfScans));

            UseCaseIdentity = useCaseIdentity;
            Title = title;
            ShortName = shortName;
            ShortDescription = shortDescription;
            Description = description;
            SpectrometerTypes = spectrometerTypes;
            Version = version;
            NumberOfScans = numberOfScans;
            ScorerIdentity = scorerIdentity;
            ScorerBuildId = scorerBuildId;
            ScorerIsDownloadable = scorerIsDownloadable;
            PictureBlobReference = pictureBlobReference;
            DisplayTemplateIdentity = displayTemplateIdentity;
            PredefinedMetadataTemplateIdentity = predefinedMetadataTemplateIdentity;
        }

        /// <summary>
        /// The body is empty, so every value comes from the stored document and none of the public
        /// constructor's checks run.
        /// </summary>
        [BsonCtor]
        // ReSharper disable once UnusedMember.Local
#pragma warning disable 8618
        private UseCase()
#pragma warning restore 8618
        {
        }

        /// <summary>
        /// Database key only: it is never written to JSON and is left out of both equality methods,
        /// so records that differ only in LocalId compare equal.
        /// </summary>
        [BsonId]
        [JsonIgnore]
        public int LocalId { get; private init; }

        [BsonField("UseCaseIdentity")]
        [JsonProperty("UseCaseIdentity")]
        public string UseCaseIdentity { get; private init; }

        [BsonField("Title")]
        [JsonProperty("Title")]
        public string Title { get; private init; }

        [BsonField("ShortName")]
        [JsonProperty("ShortName")]
        public string ShortName { get; private init; }

        [BsonField("ShortDescription")]
        [JsonProperty("ShortDescription")]
        public string ShortDescription { get; private init; }

        [BsonField("Description")]
        [JsonProperty("Description")]
        public string Description { get; private init; }

        /// <summary>
        /// Stored under SpectrometerTypes but read from the JSON key DeviceType.
        /// </summary>
        [BsonField("SpectrometerTypes")]
        [JsonProperty("DeviceType")]
        public string SpectrometerTypes { get; private init; }

        [BsonField("Version")]
        [JsonProperty("Version")]
        public string Version { get; private init; }

        [BsonField("NumberOfScans")]
        [JsonProperty("NumberOfScans")]
        public int NumberOfScans { get; private init; }

        [BsonField("ScorerIdentity")]
        [JsonProperty("ScorerIdentity")]
        public string? ScorerIdentity { [return: MaybeNull] get; private init; }

        [BsonField("ScorerBuildId")]
        [JsonProperty("ScorerBuildId")]
        public string? ScorerBuildId { [return: MaybeNull] get; private init; }

        [BsonField("ScorerIsDownloadable")]
        [JsonProperty("ScorerIsDownloadable")]
        public bool? ScorerIsDownloadable { get; private init; }

        [BsonField("PictureBlobReference")]
        [JsonProperty("PictureBlobReference")]
        public string PictureBlobReference { get; private init; }

        /// <summary>
        /// The LiteDB field name DisplayTemplateKey differs from both the property name and the
        /// JSON name.
        /// </summary>
        [BsonField("DisplayTemplateKey")]
        [JsonProperty("DisplayTemplateIdentity")]
        public string DisplayTemplateIdentity { get; private init; }

        [BsonField("PredefinedMetadataTemplateIdentity")]
        [JsonProperty("ParameterTemplateIdentity")]
        public string PredefinedMetadataTemplateIdentity { get; private init; }

        [BsonIgnore]
        [JsonIgnore]
        public bool IsDataCollectionUseCase => IsDataCollectionIdentity(UseCaseIdentity);

        /// <summary>
        /// Splits on '-' and returns the third piece, e.g. "A-B-C-D" gives "C"; an identity with
        /// fewer than two dashes gives null.
        /// </summary>
        public string? GetCategoryOrNull()
        {
            var splitIdentity = UseCaseIdentity.Split('-');

            return splitIdentity.Length > 2 ? splitIdentity[2] : null;
        }

        /// <summary>
        /// Builds a ScorerInfo only when all three scorer values are present; if any one of them is
        /// null, the result is null.
        /// </summary>
        public ScorerInfo? ExtractScorerInfo()
        {
            return ScorerIdentity is not null && ScorerBuildId is not null && ScorerIsDownloadable is not null
                ? new ScorerInfo(ScorerIdentity, ScorerBuildId, ScorerIsDownloadable.Value)
                : null;
        }

        /// <summary>
        /// Compares all fourteen data properties, using ordinal equality for strings and leaving
        /// LocalId out; this must stay in step with GetHashCode, which adds the same fields.
        /// </summary>
        public bool Equals(UseCase? other)
        {
            if (other is null) {
                return false;
            }

            if (ReferenceEquals(this, other)) {
                return true;
            }

            return UseCaseIdentity == other.UseCaseIdentity && Title == other.Title && ShortName == other.ShortName &&
                ShortDescription == other.ShortDescription && Description == other.Description && SpectrometerTypes == other.SpectrometerTypes &&
                Version == other.Version && NumberOfScans == other.NumberOfScans && ScorerIdentity == other.ScorerIdentity &&
                ScorerBuildId == other.ScorerBuildId && ScorerIsDownloadable == other.ScorerIsDownloadable &&
                PictureBlobReference == other.PictureBlobReference &&
                DisplayTemplateIdentity == other.DisplayTemplateIdentity && PredefinedMetadataTemplateIdentity == other.PredefinedMetadataTemplateIdentity;
        }

        public override bool Equals(object? obj)
        {
            // A null or non-UseCase argument becomes null through the cast, which the typed Equals
            // reports as unequal.
            return Equals(obj as UseCase);
        }

        public override int GetHashCode()
        {
            // Adds the same fields that Equals compares, so equal objects hash alike; adding a
            // property to one method but not the other breaks dictionary and set lookups.
            var hashCode = new HashCode();
            hashCode.Add(UseCaseIdentity);
            hashCode.Add(Title);
            hashCode.Add(ShortName);
            hashCode.Add(ShortDescription);
            hashCode.Add(Description);
            hashCode.Add(SpectrometerTypes);
            hashCode.Add(Version);
            hashCode.Add(NumberOfScans);
            hashCode.Add(ScorerIdentity);
            hashCode.Add(ScorerBuildId);
            hashCode.Add(ScorerIsDownloadable);
            hashCode.Add(PictureBlobReference);
            hashCode.Add(DisplayTemplateIdentity);
            hashCode.Add(PredefinedMetadataTemplateIdentity);
            return hashCode.ToHashCode();
        }

        /// <summary>
        /// Looser than Equals: two records with the same identity but different titles or versions
        /// count as the same use case here.
        /// </summary>
        public bool IdentityEquals(UseCase? other)
        {
            return other is not null && (ReferenceEquals(this, other) || UseCaseIdentity == other.UseCaseIdentity);
        }
    }
}
