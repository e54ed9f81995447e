/*
 * Holds one piece of user feedback (topic, message and ordered metadata), mapped for both LiteDB
 * storage and Json.NET serialization. LocalId is the database key and is excluded from JSON.
 */
using LiteDB;
using Newtonsoft.Json;
using System.Collections.Specialized;

namespace NIRS_brineLix_App.Models.Feedback
{
    public class Feedback : ILocalId
    {
        [JsonConstructor]
        public Feedback(string topic, string message, OrderedDictionary meta)
        {
            Topic = topic;
            Message = message;
            Meta = meta;
        }

        // required by LiteDB
        [BsonCtor]
        private Feedback()
        {
        }

        /// <summary>
        /// The JSON constructor never sets this key, so it stays 0 on instances built that way.
        /// </summary>
        [BsonId]
        [JsonIgnore]
        public int LocalId { get; private init; }

        [BsonField(nameof(Topic))]
        [JsonProperty(nameof(Topic))]
        public string Topic { get; private init; }

        [BsonField(nameof(Message))]
        [JsonProperty(nameof(Message))]
        public string Message { get; private init; }

        [BsonField(nameof(Meta))]
        [JsonProperty(nameof(Meta))]
        public OrderedDictionary Meta { get; private init; }
    }
}
