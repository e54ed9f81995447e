using System.Collections.Generic;
using LiteDB;
using Newtonsoft.Json;

namespace NIRS_brineLix_App.Models.DisplayTemplate.Raw
{
    public class RawResultsViewDefinition
    {
        [BsonCtor]
        public RawResultsViewDefinition()
        {
        }

        [JsonConstructor]
        public RawResultsViewDefinition(RawResultStyle keyStyle, RawResultStyle style, List<RawResultPlaceholder> resultPlaceholders, List<RawStyleCondition> styleConditions)
        {
            KeyStyle = keyStyle;
            Style = style;
            ResultPlaceholders = resultPlaceholders;
            StyleConditions = styleConditions;
        }

        [BsonField(nameof(KeyStyle))]
        [JsonProperty(nameof(KeyStyle))]
        public RawResultStyle KeyStyle { get; private init; }

        [BsonField(nameof(Style))]
        [JsonProperty(nameof(Style))]
        public RawResultStyle Style { get; private init; }

        [BsonField(nameof(ResultPlaceholders))]
        [JsonProperty("Results")]
        public List<RawResultPlaceholder> ResultPlaceholders { get; private init; }

        [BsonField(nameof(StyleConditions))]
        [JsonProperty(nameof(StyleConditions))]
        public List<RawStyleCondition> StyleConditions { get; private init; }
    }
}
