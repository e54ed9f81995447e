/*
 * Immutable set of the texts and input settings used to show one predefined metadata field. It
 * holds a title, the messages for a missing value and an invalid value, and an optional
 * placeholder, hint, unit, input type and value list. The constructor rejects null for the title
 * and the two messages. The optional values may stay null, and the input type defaults to its
 * enum's default value. The values list is stored as given, not copied.
 */
using System.Collections.Generic;
using NIRS_brineLix_App;
using NIRS_brineLix_Mobile.Controls;

namespace NIRS_brineLix_Mobile.Models.Metadata
{
    public class PredefinedMetadataDisplayInfo
    {
        public PredefinedMetadataDisplayInfo(
            string title,
            string missingMessage,
            string invalidMessage,
            string placeholder = default,
            string hint = default,
            string unit = default,
            DataInputType dataInputType = default,
            IList<string> values = default)
        {
            Preconditions.ThrowIfNull(title, nameof(title));
            Preconditions.ThrowIfNull(missingMessage, nameof(missingMessage));
            Preconditions.ThrowIfNull(invalidMessage, nameof(invalidMessage));

            Title = title;
            MissingMessage = missingMessage;
            InvalidMessage = invalidMessage;
            Placeholder = placeholder;
            Hint = hint;
            Unit = unit;
            DataInputType = dataInputType;
            Values = values;
        }

        public string Title { get; }
        public string MissingMessage { get; }
        public string InvalidMessage { get; }
        public string Placeholder { get; }
        public string Hint { get; }
        public string Unit { get; }
        public DataInputType DataInputType { get; }
        public IList<string> Values { get; }
    }
}
