/*
 * Visual settings for a result value or label, held as plain strings. Show is nullable, so a
 * missing setting can be told apart from an explicit false.
 */
using LiteDB;
using Newtonsoft.Json;

namespace NIRS_brineLix_App.Models.DisplayTemplate.Raw
{
    public class RawResultStyle
    {
        [BsonCtor]
        public RawResultStyle()
        {
        }

        [JsonConstructor]
        public RawResultStyle(bool? show, string backgroundColor, string textColor, string fontWeight, string fontSize)
        {
            Show = show;
            BackgroundColor = backgroundColor;
            TextColor = textColor;
            FontWeight = fontWeight;
            FontSize = fontSize;
        }

        [BsonField(nameof(Show))]
        [JsonProperty(nameof(Show))]
        public bool? Show { get; private init; }

        /// <summary>
        /// In JSON this value is named Color, but in LiteDB it keeps the name BackgroundColor, so
        /// the same setting appears under different names in the two formats.
        /// </summary>
        [BsonField(nameof(BackgroundColor))]
        [JsonProperty("Color")]
        public string BackgroundColor { get; private init; }

        [BsonField(nameof(TextColor))]
        [JsonProperty(nameof(TextColor))]
        public string TextColor { get; private init; }

        [BsonField(nameof(FontWeight))]
        [JsonProperty(nameof(FontWeight))]
        public string FontWeight { get; private init; }

        [BsonField(nameof(FontSize))]
        [JsonProperty(nameof(FontSize))]
        public string FontSize { get; private init; }
    }
}
