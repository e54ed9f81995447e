/*
 * Serializes objects to strings and deserializes a json string into a nullable result.
 */
namespace NIRS_brineLix_App.Services.Serialization {

    public interface ISerializationService {
        string Serialize(object value);
        TResult? Deserialize<TResult>(string json);
    }

}
