/*
 * Persists consent settings as a string-to-bool dictionary, along with whether the user was
 * prompted.
 */
using System.Collections.Generic;

namespace NIRS_brineLix_App.Repositories.ConsentManagement
{
    public interface IConsentManagementRepository
    {
        bool WereConsentSettingsPrompted { get; set; }
        Dictionary<string, bool> GetConsentSettings();
        void StoreConsentSettings(Dictionary<string, bool> consentSettings);
    }
}
