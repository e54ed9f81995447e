/*
 * Untyped description of how one result value is shown: its key, label, data type name, value
 * format, unit and separator. All of these are plain strings, so they can be stored in LiteDB and
 * read from JSON before any checking. Nothing in this class parses or validates the type name or
 * format.
 */
using LiteDB;
using Newtonsoft.Json;

namespace NIRS_brineLix_App.Models.DisplayTemplate.Raw
{
    public class RawResultCharacteristics
    {
        [BsonCtor]
        public RawResultCharacteristics()
        {
        }

        /// <summary>
        /// Newtonsoft.Json matches these parameter names to the JSON fields, while LiteDB uses the
        /// empty constructor.
        /// </summary>
        [JsonConstructor]
        public RawResultCharacteristics(string key, string displayName, string type, string format, string unit,
            string separator)
        {
            Key = key;
            DisplayName = displayName;
            Type = type;
            Format = format;
            Unit = unit;
            Separator = separator;
        }

        [BsonField(nameof(Key))]
        [JsonProperty(nameof(Key))]
        public string Key { get; private init; }

        [BsonField(nameof(DisplayName))]
        [JsonProperty(nameof(DisplayName))]
        public string DisplayName { get; private init; }

        [BsonField(nameof(Type))]
        [JsonProperty(nameof(Type))]
        public string Type { get; private init; }

        [BsonField(nameof(Format))]
        [JsonProperty(nameof(Format))]
        public string Format { get; private init; }

        [BsonField(nameof(Unit))]
        [JsonProperty(nameof(Unit))]
        public string Unit { get; private init; }

        [BsonField(nameof(Separator))]
        [JsonProperty(nameof(Separator))]
        public string Separator { get; private init; }
    }
}
