using LiteDB;
using Newtonsoft.Json;

namespace NIRS_brineLix_App.Models.DisplayTemplate.Raw
{
    public class RawStyleCondition
    {
        [BsonCtor]
        public RawStyleCondition()
        {
        }

        [JsonConstructor]
        public RawStyleCondition(string key, string comparator, object value, RawResultStyle keyStyle, RawResultStyle style)
        {
            Key = key;
            Comparator = comparator;
            Value = value;
            KeyStyle = keyStyle;
            Style = style;
        }

        [BsonField(nameof(Key))]
        [JsonProperty(nameof(Key))]
        public string Key { get; private init; }

        [BsonField(nameof(Comparator))]
        [JsonProperty(nameof(Comparator))]
        public string Comparator { get; private init; }

        [BsonField(nameof(Value))]
        [JsonProperty(nameof(Value))]
        public object Value { get; private init; }

        [BsonField(nameof(KeyStyle))]
        [JsonProperty(nameof(KeyStyle))]
        public RawResultStyle KeyStyle { get; private init; }

        [BsonField(nameof(Style))]
        [JsonProperty(nameof(Style))]
        public RawResultStyle Style { get; private init; }
    }
}
