/*
 * Holds one scoring run: a timestamp, a use-case identity and a list of results, stored in LiteDB
 * and exchanged as JSON. Local scorings start with id 0 and the local flag set, and take the
 * backend id later through SetBackendId. The outlier, alien and alien-description values are
 * computed from the result list on each read and are kept out of both storage and JSON.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using LiteDB;
using Newtonsoft.Json;
using NIRS_brineLix_App.Models.Backend;

namespace NIRS_brineLix_App.Models.Scoring
{
    public class Scoring : IBackendId
    {
        public static Scoring CreateLocal(string useCaseIdentity, List<ScoringResult> scoringResults)
        {
            // Only local creation requires an identity; the JSON constructor accepts a null one.
            Preconditions.ThrowIfNull(useCaseIdentity, nameof(useCaseIdentity));
            Preconditions.ThrowIfEnumerableContainsNullValues(scoringResults, nameof(scoringResults));

            // Id 0 means no backend id yet; the flag is set in an initializer because the
            // constructor has no parameter for it.
            return new Scoring(0, DateTimeOffset.Now, useCaseIdentity, scoringResults) {IsLocalScoring = true};
        }


        [JsonConstructor]
        public Scoring(int id, DateTimeOffset timestamp, string useCaseIdentity, List<ScoringResult> scoringResultList)
        {
            Preconditions.ThrowIfEnumerableContainsNullValues(scoringResultList, nameof(scoringResultList));
            
            Id = id;
            Timestamp = timestamp;
            UseCaseIdentity = useCaseIdentity;
            ScoringResultList = scoringResultList;
        }
        
        /// <summary>
        /// LiteDB uses this constructor and fills the properties through their setters.
        /// </summary>
        [BsonCtor]
        private Scoring() {}


        /// <summary>
        /// A private setter rather than init, so SetBackendId can change the id after construction.
        /// </summary>
        [BsonField(nameof(Id))]
        [JsonProperty(nameof(Id))]
        public int Id { get; private set; }

        [BsonField(nameof(Timestamp))]
        [JsonProperty(nameof(Timestamp))]
        public DateTimeOffset Timestamp { get; private init; }

        [BsonField(nameof(UseCaseIdentity))]
        [JsonProperty(nameof(UseCaseIdentity))]
        public string UseCaseIdentity { get; private init; }

        [BsonField(nameof(ScoringResultList))]
        [JsonProperty(nameof(ScoringResultList))]
        public List<ScoringResult> ScoringResultList { get; private init; }

        [BsonIgnore]
        [JsonIgnore]
        public List<ScoringResult> ScoringResultListOrderedByOrdinal =>
            ScoringResultList?.OrderBy(scoringResult => scoringResult.Ordinal).ToList();

        [BsonField(nameof(IsLocalScoring))]
        [JsonIgnore]
        public bool IsLocalScoring { get; init; }

        [BsonIgnore]
        [JsonIgnore]
        public bool IsOutlier => ScoringResultList?.Exists(scoringResult =>
            scoringResult.IsOutlierDecider && scoringResult.HasValueTrue) ?? false;
        
        [BsonIgnore]
        [JsonIgnore]
        public bool IsAlien => ScoringResultList?.Exists(scoringResult =>
            scoringResult.IsIsAlien && scoringResult.HasValueTrue) ?? false;

        [BsonIgnore]
        [JsonIgnore]
        public string AlienDescription =>
            ScoringResultList?.Find(scoringResult => scoringResult.HasAlienDescription)?.Value;

        /// <summary>
        /// A local scoring takes the id the backend gave it on upload, so it can be deleted there.
        /// </summary>
        public void SetBackendId(int id) => Id = id;
    }
}
