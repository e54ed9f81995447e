/*
 * Tells whether a nullable timestamp is before now; null gives false.
 */
using System;

namespace NIRS_brineLix_App.Extensions
{
    public static class DateTimeOffsetExtensions
    {
        public static bool IsInPast(this DateTimeOffset? @this)
        {
            return @this < DateTimeOffset.Now;
        }
    }
}
