using System;
using Newtonsoft.Json;

namespace DataScience_DotNet.IO.Json
{
    /// <summary>
    /// Reads definitions and configs from JSON text, with MathNet vectors and matrices as arrays and
    /// interface-typed processors as {"Name": registered name, "Config": config}.
    /// </summary>
    public class JsonFileReader
    {
        public static JsonSerializerSettings Settings { get; } = new()
        {
            Converters = { new MathNetJsonConverter(), new ProcessorJsonConverter() }
        };

        public object FromString(string json, Type type) => JsonConvert.DeserializeObject(json, type, Settings);
    }
}
