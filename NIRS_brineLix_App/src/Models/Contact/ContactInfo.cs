using Newtonsoft.Json;

namespace NIRS_brineLix_App.Models.Contact
{
    /// <summary>
    /// Where users of a backend region get support and product information.
    /// </summary>
    public class ContactInfo
    {
        [JsonConstructor]
        public ContactInfo(string supportMailAddress, string promotionalWebsiteLink, string promotionalWebsiteDisplayName)
        {
            SupportMailAddress = supportMailAddress;
            PromotionalWebsiteLink = promotionalWebsiteLink;
            PromotionalWebsiteDisplayName = promotionalWebsiteDisplayName;
        }

        public string SupportMailAddress { get; }

        public string PromotionalWebsiteLink { get; }

        public string PromotionalWebsiteDisplayName { get; }
    }
}
