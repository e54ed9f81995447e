/*
 * Wraps the OneTrust CMPSDK shared singleton behind an instance interface. The data properties
 * read straight from the shared instance on every access, so they always reflect its current state
 * rather than a snapshot. The constructor hooks the SDK's event and re-raises it through this
 * wrapper's own event. Methods that take arguments reject nulls before forwarding; the rest
 * forward directly.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json.Linq;
using OneTrust;

namespace NIRS_brineLix_App.Services.ConsentManagement
{
    internal class CmpsdkWrapper : ICmpsdkWrapper
    {
        public event EventHandler<OneTrustEventArgs> OneTrustEventsSubscription;

        public JObject DataForBanner => CMPSDK.sharedInstance.dataForBanner;
        public JObject DataForPreferenceCenter => CMPSDK.sharedInstance.dataForPreferenceCenter;
        public JArray GroupsDataForUIBinding => CMPSDK.sharedInstance.groupsDataForUIBinding;
        /// <summary>
        /// Although shaped as a property, this calls the SDK method on each read, so every access
        /// queries the saved profile again.
        /// </summary>
        public JArray GetSavedConsentProfile => CMPSDK.sharedInstance.getSavedConsentProfile();

        public CmpsdkWrapper()
        {
            // Every wrapper instance adds its own handler to the shared SDK event, so each
            // instance's subscribers receive every SDK event.
            CMPSDK.sharedInstance.OneTrustEventsSubscription += SharedInstance_OneTrustEventsSubscription;
        }

        private void SharedInstance_OneTrustEventsSubscription(object sender, OneTrustEventArgs e)
        {
            // The SDK's sender is passed on unchanged, not this wrapper. The null-conditional
            // makes this a no-op while nothing is subscribed.
            OneTrustEventsSubscription?.Invoke(sender, e);
        }

        public void InitOtsdkData(Dictionary<string, string> sdkParams, Action<initOTSDKDataCallbackPayload> action)
        {
            Preconditions.ThrowIfNull(sdkParams, nameof(sdkParams));
            Preconditions.ThrowIfNull(action, nameof(action));

            // The callback is handed to the SDK, which decides when it is invoked.
            CMPSDK.sharedInstance.initOTSDKData(sdkParams, action);
        }

        public void BannerAcceptAll()
        {
            CMPSDK.sharedInstance.bannerAccept();
        }

        public void BannerRejectAll()
        {
            CMPSDK.sharedInstance.bannerRejectAll();
        }

        public void UpdateConsentValueForCategory(string CustomGroupId, bool ConsentGiven)
        {
            Preconditions.ThrowIfNull(CustomGroupId, nameof(CustomGroupId));

            CMPSDK.sharedInstance.updateConsentValueForCategory(CustomGroupId, ConsentGiven);
        }

        public void SaveChanges()
        {
            CMPSDK.sharedInstance.saveChanges();
        }
    }
}
