/*
 * Manages user consent on top of the consent SDK and exposes the resulting categories, banner
 * decision and preference-center data. Initialization is started by InitOneTrustSDKData and can be
 * awaited with WaitForInitializationAsync; Initialized reports its state.
 */
using System;
using System.Collections.ObjectModel;
using System.Threading.Tasks;
using Newtonsoft.Json.Linq;
using NIRS_brineLix_App.Models.ConsentManagement;

namespace NIRS_brineLix_App.Services.ConsentManagement {

    public interface IConsentManager {
        /// <summary>
        /// There is one change event for each data set: banner data, preference-center data, group
        /// binding data and the saved profile.
        /// </summary>
        event EventHandler DataForBannerUpdatedEvent;
        event EventHandler DataForPreferenceCenterUpdatedEvent;
        event EventHandler GroupsDataForUIBindingUpdatedEvent;
        event EventHandler SavedConsentProfileUpdatedEvent;

        bool Initialized { get; }
        bool ShouldShowBanner { get; }
        ReadOnlyCollection<ConsentCategory> ConsentCategories { get; }
        JObject PreferenceCenterData { get; }

        void InitOneTrustSDKData();
        Task WaitForInitializationAsync();
        void AcceptAll();
        void RejectAll();
        void SaveConsentAndApply();
    }

}
