using System;

namespace NIRS_brineLix_App.Models.Scorer
{
    /// <summary>
    /// Scorer manifest used by the application logic.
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
    public class ScorerManifest : IScorerAssociated, IEquatable<ScorerManifest>
    {
        /// <summary>
        /// Holds the same fields as CtsScorerManifest, but with no database id or serialization
        /// attributes. All three values are fixed at construction.
        /// </summary>
        public ScorerManifest(string scorerIdentity, string buildId, string manifest)
        {
            Preconditions.ThrowIfStringIsNullOrWhiteSpace(scorerIdentity, nameof(scorerIdentity));
            Preconditions.ThrowIfStringIsNullOrWhiteSpace(buildId, nameof(buildId));
            Preconditions.ThrowIfStringIsNullOrWhiteSpace(manifest, nameof(manifest));

            ScorerIdentity = scorerIdentity;
            BuildId = buildId;
            Manifest = manifest;
        }

        /// <inheritdoc/>
        public string ScorerIdentity { get; }

        /// <inheritdoc/>
        public string BuildId { get; }

        /// <summary>
        /// The scorer manifest itself, used to score measurement data.
        /// </summary>
        public string Manifest { get; }

        /// <inheritdoc/>
        public bool Equals(ScorerManifest other)
        {
            // String comparison is ordinal and case-sensitive. Manifests that differ only in
            // letter case are not equal.
            return other != null
                && (ReferenceEquals(this, other) ||
                    (ScorerIdentity == other.ScorerIdentity &&
                     BuildId == other.BuildId &&
                     Manifest == other.Manifest));
        }

        /// <inheritdoc/>
        public override bool Equals(object obj)
        {
            return Equals(obj as ScorerManifest);
        }

        /// <inheritdoc/>
        public override int GetHashCode()
        {
            // Hashes exactly the fields compared in Equals. Any field added to one must be added
            // to the other.
            return HashCode.Combine(ScorerIdentity, BuildId, Manifest);
        }
    }
}
