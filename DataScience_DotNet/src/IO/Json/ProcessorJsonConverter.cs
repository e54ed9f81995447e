using System;
using DataScience_DotNet.Processors.Interfaces;
using DataScience_DotNet.Processors.IO.Json;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace DataScience_DotNet.IO.Json
{
    /// <summary>
    /// Builds a processor held by an interface from {"Name": ..., "Config": {...}} through the
    /// ProcessorRegistry; Config may be left out for processors without settings. Processors are
    /// written by their public Name and Config, which is the same shape.
    /// </summary>
    public class ProcessorJsonConverter : JsonConverter
    {
        public override bool CanWrite => false;

        public override bool CanConvert(Type objectType) =>
            objectType.IsInterface && typeof(IProcessor<IProcessorConfig>).IsAssignableFrom(objectType);

        public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
        {
            if (reader.TokenType == JsonToken.Null)
                return null;
            var json = JObject.Load(reader);
            var name = (string)json.GetValue("Name", StringComparison.OrdinalIgnoreCase);
            var config = json.GetValue("Config", StringComparison.OrdinalIgnoreCase);
            var processor = ProcessorJsonInstantiator.Instantiate(name, config?.ToString() ?? "{}");
            if (!objectType.IsInstanceOfType(processor))
                throw new JsonSerializationException($"{name} is not a {objectType.Name}.");
            return processor;
        }

        public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer) =>
            throw new NotSupportedException();
    }
}
