using System.Collections.Generic;
using LiteDB;
using Newtonsoft.Json;

namespace NIRS_brineLix_App.Models.DisplayTemplate.Raw
{
    public class RawTemplate
    {
        [BsonCtor]
        public RawTemplate()
        {
        }

        [JsonConstructor]
        public RawTemplate(RawResultsViewDefinition listViewDefinition, RawResultsViewDefinition popupViewDefinition,
            RawResultsViewDefinition detailsViewDefinition, List<RawResultCharacteristics> resultCharacteristicsCollection)
        {
            ListViewDefinition = listViewDefinition;
            PopupViewDefinition = popupViewDefinition;
            DetailsViewDefinition = detailsViewDefinition;
            ResultCharacteristicsCollection = resultCharacteristicsCollection;
        }

        [BsonField(nameof(ListViewDefinition))]
        [JsonProperty(nameof(ListViewDefinition))]
        public RawResultsViewDefinition ListViewDefinition { get; private init; }

        [BsonField(nameof(PopupViewDefinition))]
        [JsonProperty(nameof(PopupViewDefinition))]
        public RawResultsViewDefinition PopupViewDefinition { get; private init; }

        [BsonField(nameof(DetailsViewDefinition))]
        [JsonProperty(nameof(DetailsViewDefinition))]
        public RawResultsViewDefinition DetailsViewDefinition { get; private init; }

        [BsonField(nameof(ResultCharacteristicsCollection))]
        [JsonProperty("ResultCharacteristics")]
        public List<RawResultCharacteristics> ResultCharacteristicsCollection { get; private init; }
    }
}
