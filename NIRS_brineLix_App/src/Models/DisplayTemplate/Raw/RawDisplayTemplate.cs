/*
 * Stored and JSON form of a display template: an identifier plus the template body. LiteDB builds
 * it through the parameterless constructor and Newtonsoft.Json through the two-argument one.
 */
using LiteDB;
using Newtonsoft.Json;

namespace NIRS_brineLix_App.Models.DisplayTemplate.Raw
{
    public class RawDisplayTemplate : ILocalId
    {
        [BsonCtor]
        public RawDisplayTemplate()
        {
        }

        [JsonConstructor]
        public RawDisplayTemplate(RawId id, RawTemplate template)
        {
            Id = id;
            Template = template;
        }

        /// <summary>
        /// LiteDB uses this as the document id; it is left out of JSON, so exported templates carry
        /// no local key.
        /// </summary>
        [BsonId]
        [JsonIgnore]
        public int LocalId { get; private init; }

        [BsonField(nameof(Id))]
        [JsonProperty(nameof(Id))]
        public RawId Id { get; private init; }

        [BsonField(nameof(Template))]
        [JsonProperty(nameof(Template))]
        public RawTemplate Template { get; private init; }
    }
}
