/*
 * Dequeues while more than one item remains but only peeks at the last, so a non-empty queue never
 * empties: [a, b] yields a, then b on every later call.
 */
using System.Collections.Generic;

namespace NIRS_brineLix_App.Extensions
{
    public static class QueueExtensions
    {
        public static T DequeueOrPeek<T>(this Queue<T> @this) where T : class
        {
            Preconditions.ThrowIfNull(@this, nameof(@this));
            switch (@this.Count)
            {
                case 0:
                    return null;
                case 1:
                    return @this.Peek();
                default:
                    return @this.Dequeue();
            }
        }
    }
}
