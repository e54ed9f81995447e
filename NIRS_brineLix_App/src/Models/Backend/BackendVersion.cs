using Newtonsoft.Json;

namespace NIRS_brineLix_App.Models.Backend {
public class BackendVersion {

    [JsonConstructor]
    public BackendVersion(string buildId) {
        BuildId = buildId;
    }

    /// <summary>
    /// Not null-checked. A response that omits BuildId leaves it null.
    /// </summary>
    [JsonProperty(nameof(BuildId))]
    public string BuildId { get; set; }
}
}
