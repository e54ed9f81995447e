/*
 * Represents one named value of a scoring, with its type and unit, as stored in LiteDB and sent as
 * JSON. Name and Value are matched case-insensitively against fixed markers to flag internal
 * entries, the outlier decider and the two alien fields that Scoring reads. The JSON constructor
 * also assigns an Ordinal that Scoring sorts by.
 */
using LiteDB;
using Newtonsoft.Json;
using NIRS_brineLix_App.Extensions;
using NIRS_brineLix_App.Models.Backend;

namespace NIRS_brineLix_App.Models.Scoring
{
    public class ScoringResult : IBackendId
    {
        private const string OutlierDeciderName = "outlier";

        private const string TrueValue = "true";

        private const string IsAlienName = "__isalien";

        private const string AlienDescriptionName = "__aliendescription";

        private const string InternalPrefix = "_";
        
        /// <summary>
        /// Shared by all instances and never reset, so ordinals drawn from it keep rising for the
        /// life of the process.
        /// </summary>
        private static int s_counter;
        
        
        [JsonConstructor]
        public ScoringResult(int id, string name, string type, string value, string unit)
        {
            Id = id;
            Name = name;
            Type = type;
            Value = value;
            Unit = unit;
            // A result without a positive id takes the next counter value, so such results sort in
            // creation order; for example, two results with id 0 on a fresh counter get ordinals 1
            // and 2. A positive id is used as the ordinal unchanged.
            Ordinal = id <= 0 ? ++s_counter : id;
        }
        
        [BsonCtor]
        private ScoringResult() {}


        [BsonField(nameof(Id))]
        [JsonProperty(nameof(Id))]
        public int Id { get; private init; }

        [BsonField(nameof(Name))]
        [JsonProperty(nameof(Name))]
        public string Name { get; private init; }

        [BsonField(nameof(Type))]
        [JsonProperty(nameof(Type))]
        public string Type { get; private init; }

        [BsonField(nameof(Value))]
        [JsonProperty(nameof(Value))]
        public string Value { get; private init; }

        [BsonField(nameof(Unit))]
        [JsonProperty(nameof(Unit))]
        public string Unit { get; private init; }


        [BsonIgnore]
        [JsonIgnore]
        public string ValueWithUnit => Value != null ? Unit != null ? $"{Value} {Unit}" : Value : "";

        [BsonField(nameof(Ordinal))]
        [JsonIgnore]
        public int Ordinal { get; private init; }
        
        [BsonIgnore]
        [JsonIgnore]
        public bool IsInternal => Name != null && Name.StartsWith(InternalPrefix);
        
        [BsonIgnore]
        [JsonIgnore]
        public bool IsOutlierDecider => Name != null && Name.EqualsOrdinalIgnoreCase(OutlierDeciderName);

        [BsonIgnore]
        [JsonIgnore]
        public bool HasValueTrue => Value != null && Value.EqualsOrdinalIgnoreCase(TrueValue);
        
        [BsonIgnore]
        [JsonIgnore]
        public bool IsIsAlien => Name != null && Name.EqualsOrdinalIgnoreCase(IsAlienName);
        
        [BsonIgnore]
        [JsonIgnore]
        public bool HasAlienDescription => Name != null && Name.EqualsOrdinalIgnoreCase(AlienDescriptionName);
    }
}
