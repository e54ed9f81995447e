/*
 * Treats two scorer-associated objects as one scorer when they are the same instance or share
 * identity and build id.
 */
namespace NIRS_brineLix_App.Models.Scorer
{
    public static class IScorerAssociatedExtensions
    {
        public static bool IsAssociatedWithSameScorer(this IScorerAssociated @this, IScorerAssociated other)
        {
            // A null other never matches; a null receiver with a non-null other throws on the
            // property read.
            return other != null && (ReferenceEquals(@this, other) ||
                                     @this.ScorerIdentity == other.ScorerIdentity &&
                                     @this.BuildId == other.BuildId);
        }
    }
}
