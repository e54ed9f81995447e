using System;
using LiteDB;
using Newtonsoft.Json;
using NIRS_brineLix_App.Attributes;

namespace NIRS_brineLix_App.Models.Scorer
{
    /// <summary>
    /// Scorer manifest received from CTS. <br/>
    /// Do not use this class for any data other than the response itself.
    /// </summary>
    /// <param name="ScorerIdentity">
    /// referring to a specific combination of models that can be scored.
    /// </param>
    /// <param name="BuildId">
    /// a reference to a specific software version that is able to handle the scorer identity this manifest belongs to.
    /// </param>
    /// <param name="Manifest">
    /// The scorer manifest itself, used to score measurement data.
    /// </param>
    public class CtsScorerManifest : IScorerAssociated, IEquatable<CtsScorerManifest>
    {
        /// <summary>
        /// Newtonsoft.Json deserializes through this constructor, so a response with a missing or
        /// blank field throws instead of producing a partial object.
        /// </summary>
        [JsonConstructor]
        public CtsScorerManifest(string scorerIdentity, string buildId, string manifest)
        {
            Preconditions.ThrowIfStringIsNullOrWhiteSpace(scorerIdentity, nameof(scorerIdentity));
            Preconditions.ThrowIfStringIsNullOrWhiteSpace(buildId, nameof(buildId));
            Preconditions.ThrowIfStringIsNullOrWhiteSpace(manifest, nameof(manifest));

            ScorerIdentity = scorerIdentity;
            BuildId = buildId;
            Manifest = manifest;
        }

        /// <summary>
        /// LiteDB uses this constructor and fills the properties through their private init
        /// setters, which skips the validation above.
        /// </summary>
        [BsonCtor]
        private CtsScorerManifest()
        {
            // Intentionally empty since initialized by database
        }

        /// <summary>
        /// The local ID is used for table entries that are stored in the LiteDB database. <br/>
        /// Should not be mixed up with the remote ID which is managed by the server.
        /// </summary>
        [BsonId]
        [JsonIgnore]
        public int LocalId { get; private init; }

        /// <summary>
        /// The explicit names keep the stored and JSON keys stable if a property is renamed.
        /// </summary>
        [BsonField("ScorerIdentity"), JsonProperty("ScorerIdentity")]
        public string ScorerIdentity { get; private init; }

        [BsonField("BuildId"), JsonProperty("BuildId")]
        public string BuildId { get; private init; }

        /// <summary>
        /// Only the manifest text is marked for encryption. The identity and build id stay readable
        /// in the database.
        /// </summary>
        [BsonField("Manifest"), JsonProperty("Manifest")]
        [Encrypted]
        public string Manifest { get; private init; }

        #region Public Methods

        /// <inheritdoc/>
        public bool Equals(CtsScorerManifest other)
        {
            // LocalId is excluded, so a stored copy equals the response it was created from.
            return other != null
                && (ReferenceEquals(this, other) ||
                    (ScorerIdentity == other.ScorerIdentity &&
                     BuildId == other.BuildId &&
                     Manifest == other.Manifest));
        }

        /// <inheritdoc/>
        public override bool Equals(object obj)
        {
            return Equals(obj as CtsScorerManifest);
        }

        /// <inheritdoc/>
        public override int GetHashCode()
        {
            return HashCode.Combine(ScorerIdentity, BuildId, Manifest);
        }

        #endregion
    }
}
