using System;
using MathNet.Numerics.LinearAlgebra;
using Newtonsoft.Json;

namespace DataScience_DotNet.IO.Json
{
    /// <summary>
    /// A vector as an array of numbers, a matrix as an array of rows.
    /// </summary>
    public class MathNetJsonConverter : JsonConverter
    {
        public override bool CanConvert(Type objectType) =>
            typeof(Vector<double>).IsAssignableFrom(objectType) || typeof(Matrix<double>).IsAssignableFrom(objectType);

        public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
        {
            if (reader.TokenType == JsonToken.Null)
                return null;
            return typeof(Vector<double>).IsAssignableFrom(objectType)
                ? Vector<double>.Build.DenseOfArray(serializer.Deserialize<double[]>(reader))
                : Matrix<double>.Build.DenseOfRowArrays(serializer.Deserialize<double[][]>(reader));
        }

        public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer) =>
            serializer.Serialize(writer, value is Vector<double> vector ? vector.ToArray() : ((Matrix<double>)value).ToRowArrays());
    }
}
