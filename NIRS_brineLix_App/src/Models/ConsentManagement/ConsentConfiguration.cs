using Newtonsoft.Json;

namespace NIRS_brineLix_App.Models.ConsentManagement
{
    /// <summary>
    /// Where the consent SDK finds its domain data (consent.config.json).
    /// </summary>
    public class ConsentConfiguration
    {
        [JsonConstructor]
        public ConsentConfiguration(string domainDataUrl, string storageLocation, string domainIdentifier, string apiVersion)
        {
            DomainDataUrl = domainDataUrl;
            StorageLocation = storageLocation;
            DomainIdentifier = domainIdentifier;
            ApiVersion = apiVersion;
        }

        public string DomainDataUrl { get; }

        public string StorageLocation { get; }

        public string DomainIdentifier { get; }

        public string ApiVersion { get; }
    }
}
