using Newtonsoft.Json;

namespace NIRS_brineLix_App.Models.Culture
{
    /// <summary>
    /// A culture as the backend lists and stores it (supported cultures, the user's preferred culture).
    /// </summary>
    public class Culture : ReducedCulture
    {
        [JsonConstructor]
        public Culture(string cultureIdentity, string? displayName)
            : base(cultureIdentity, displayName)
        {
        }
    }
}
