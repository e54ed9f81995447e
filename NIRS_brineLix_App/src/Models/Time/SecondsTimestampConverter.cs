/*
 * Wraps a Unix time in whole seconds and turns it into a DateTimeOffset, either in UTC or
 * converted from that UTC value to the machine's local offset.
 */
using System;

namespace NIRS_brineLix_App.Models.Time
{
    public class SecondsTimestampConverter
    {
        private readonly long _timestampInSeconds;

        public SecondsTimestampConverter(long timestampInSeconds)
        {
            _timestampInSeconds = timestampInSeconds;
        }
        
        public DateTimeOffset ToLocalDateTimeOffset()
        {
            return ToUtcDateTimeOffset().ToLocalTime();
        }

        public DateTimeOffset ToUtcDateTimeOffset()
        {
            return DateTimeOffset.FromUnixTimeSeconds(_timestampInSeconds);
        }
    }
}
