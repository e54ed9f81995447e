/*
 * Models a trace-context traceparent value with four dash-separated fields: version, trace id,
 * parent id and flags. It is either generated with random ids or parsed from a string, and
 * ToString joins the fields back with dashes.
 */
using System.Diagnostics.CodeAnalysis;
using System.Text.RegularExpressions;

using NIRS_brineLix_App.Exceptions.Firmware;
using NIRS_brineLix_App.Models.Random;

namespace NIRS_brineLix_App.Models.Http
{
    public class Traceparent
    {
        private static readonly RandomHexGenerator s_generator = new RandomHexGenerator();

        /// <summary>
        /// Works like the string constructor but never throws: a null or malformed value returns
        /// false with a null result.
        /// </summary>
        public static bool TryParse([NotNullWhen(true)] string? value, [MaybeNullWhen(false)] out Traceparent result)
        {
            if (value == null || !IsTraceParentFormat(value))
            {
                result = null;
                return false;
            }

            result = new Traceparent(value);
            return true;
        }

        private static bool IsTraceParentFormat(string value)
        {
            // The pattern fixes the field lengths at 2, 32, 16 and 2 characters and anchors both
            // ends, so extra text on either side fails.
            return Regex.IsMatch(value,
                "^" +
                "[[a-f0-9]{2}" + // version
                "-" +
                "[[a-f0-9]{32}" + // trace id
                "-" +
                "[[a-f0-9]{16}" + // parent (CTS service) id
                "-" +
                "[[a-f0-9]{2}" + // trace flags
                "$"
            );
        }

        /// <summary>
        /// Version and flags are fixed at "00", and the ids are requested at the lengths the
        /// pattern checks, 32 and 16.
        /// </summary>
        public Traceparent()
        {
            Version = "00";
            TraceId = s_generator.GetRandomHexNumber(32);
            ParentId = s_generator.GetRandomHexNumber(16);
            TraceFlags = "00";
        }

        public Traceparent(string traceparent)
        {
            Preconditions.ThrowIfNull(traceparent, nameof(traceparent));

            if (!IsTraceParentFormat(traceparent))
            {
                throw new InvalidTraceparentException();
            }

            // The pattern match above guarantees exactly four parts, so indexing splits[0] through
            // splits[3] cannot go out of range.
            var splits = traceparent.Split('-');
            Version = splits[0];
            TraceId = splits[1];
            ParentId = splits[2]; // CTS service id
            TraceFlags = splits[3];
        }

        public string Version { get; }

        public string TraceId { get; }

        public string ParentId { get; }

        public string TraceFlags { get; }

        public override string ToString()
        {
            return $"{Version}-{TraceId}-{ParentId}-{TraceFlags}";
        }
    }
}
