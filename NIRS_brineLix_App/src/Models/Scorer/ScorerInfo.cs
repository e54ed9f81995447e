using System;

namespace NIRS_brineLix_App.Models.Scorer
{
    /// <summary>
    /// Decouples the Scorer data transfer object (DTO) from the View-layer (application logic).<br />
    /// Holds all data needed to know which application supports measurement scoring and where to get a manifest.
    /// </summary>
    public class ScorerInfo : IScorerAssociated, IEquatable<ScorerInfo>
    {
        /// <summary>
        /// Both identifiers must be non-blank. Either value of the flag is accepted.
        /// </summary>
        public ScorerInfo(string scorerIdentity, string buildId, bool isDownloadable)
        {
            Preconditions.ThrowIfStringIsNullOrWhiteSpace(scorerIdentity, nameof(scorerIdentity));
            Preconditions.ThrowIfStringIsNullOrWhiteSpace(buildId, nameof(buildId));
            ScorerIdentity = scorerIdentity;
            BuildId = buildId;
            IsDownloadable = isDownloadable;
        }

        /// <inheritdoc/>
        public string ScorerIdentity { get; }

        /// <inheritdoc/>
        public string BuildId { get; }

        /// <summary>
        /// Flag wether this instance is downloadable from the cloud.
        /// </summary>
        public bool IsDownloadable { get; }

        #region Public Methods

        /// <inheritdoc/>
        public bool Equals(ScorerInfo other)
        {
            // The flag takes part in equality and hashing, so two entries with the same identity
            // and build id but different flags are distinct, also in sets and dictionaries.
            return other != null
                && (ReferenceEquals(this, other) ||
                    (ScorerIdentity == other.ScorerIdentity &&
                     BuildId == other.BuildId &&
                     IsDownloadable == other.IsDownloadable));
        }

        /// <inheritdoc/>
        public override bool Equals(object obj)
        {
            return Equals(obj as ScorerInfo);
        }

        /// <inheritdoc/>
        public override int GetHashCode()
        {
            return HashCode.Combine(ScorerIdentity, BuildId, IsDownloadable);
        }

        #endregion
    }
}
