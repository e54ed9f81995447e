using Newtonsoft.Json;

namespace NIRS_brineLix_App.Models.ConsentManagement
{
    /// <summary>
    /// One entry of the consent SDK's saved consent profile.
    /// </summary>
    public class ConsentItem
    {
        [JsonProperty(ConsentManagementKeys.CustomGroupId)]
        public string CustomGroupId { get; set; }

        [JsonProperty("consent_status")]
        public string consent_status { get; set; }

        public bool IsSdk() => CustomGroupId?.StartsWith("S") ?? false;
    }
}
