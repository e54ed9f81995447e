/*
 * Inclusive range test, so 5.IsInRange(1, 5) is true; a min greater than max is rejected before
 * comparing.
 */
namespace NIRS_brineLix_App.Extensions
{
    public static class IntegerExtensions
    {
        public static bool IsInRange(this int @this, int min, int max)
        {
            Preconditions.ThrowIfFirstIsGreaterThanSecond(min, max, nameof(min), nameof(max));
            return min <= @this && @this <= max;
        }
    }
}
