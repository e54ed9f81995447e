/*
 * Wraps a template's name as its identifier, stored as a nested object with the single field Name
 * in both LiteDB documents and JSON.
 */
using LiteDB;
using Newtonsoft.Json;

namespace NIRS_brineLix_App.Models.DisplayTemplate.Raw
{
    public class RawId 
    {
        [BsonCtor]
        public RawId()
        {
        }

        [JsonConstructor]
        public RawId(string name)
        {
            Name = name;
        }

        [BsonField(nameof(Name))]
        [JsonProperty(nameof(Name))]
        public string Name { get; private init; }
    }
}
