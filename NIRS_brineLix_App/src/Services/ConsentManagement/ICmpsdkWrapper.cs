/*
 * Wraps the OneTrust consent SDK. It exposes banner, preference-center, saved-profile and group
 * data as Json.NET objects, along with accept-all and reject-all actions for the banner,
 * per-category consent updates, a save step and an event for SDK notifications.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json.Linq;
using OneTrust;

namespace NIRS_brineLix_App.Services.ConsentManagement {

    public interface ICmpsdkWrapper {
        JObject DataForBanner { get; }
        JObject DataForPreferenceCenter { get; }
        JArray GetSavedConsentProfile { get; }
        JArray GroupsDataForUIBinding { get; }
        void BannerAcceptAll();
        void BannerRejectAll();
        /// <summary>
        /// Initialization reports its result through the callback payload rather than through a
        /// return value.
        /// </summary>
        void InitOtsdkData(Dictionary<string, string> sdkParams, Action<initOTSDKDataCallbackPayload> action);
        void SaveChanges();
        void UpdateConsentValueForCategory(string CustomGroupId, bool ConsentGiven);
        event EventHandler<OneTrustEventArgs> OneTrustEventsSubscription;
    }

}
