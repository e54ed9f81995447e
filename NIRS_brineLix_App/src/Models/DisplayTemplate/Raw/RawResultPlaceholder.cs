/*
 * Entry for one result key that holds the style for its value, the style for its label and a list
 * of conditional styles, in the shape LiteDB stores and JSON supplies.
 */
using System.Collections.Generic;
using LiteDB;
using Newtonsoft.Json;

namespace NIRS_brineLix_App.Models.DisplayTemplate.Raw
{
    public class RawResultPlaceholder
    {
        [BsonCtor]
        public RawResultPlaceholder()
        {
        }

        [JsonConstructor]
        public RawResultPlaceholder(string key, RawResultStyle style, RawResultStyle keyStyle, List<RawStyleCondition> styleConditions)
        {
            Key = key;
            Style = style;
            KeyStyle = keyStyle;
            StyleConditions = styleConditions;
        }

        [BsonField(nameof(Key))]
        [JsonProperty(nameof(Key))]
        public string Key { get; private init; }

        [BsonField(nameof(Style))]
        [JsonProperty(nameof(Style))]
        public RawResultStyle Style { get; private init; }

        /// <summary>
        /// Kept apart from Style so the key label can be styled separately from the value.
        /// </summary>
        [BsonField(nameof(KeyStyle))]
        [JsonProperty(nameof(KeyStyle))]
        public RawResultStyle KeyStyle { get; private init; }

        [BsonField(nameof(StyleConditions))]
        [JsonProperty(nameof(StyleConditions))]
        public List<RawStyleCondition> StyleConditions { get; private init; }
    }
}
