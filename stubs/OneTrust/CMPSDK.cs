// Stand-in for the OneTrust consent SDK (CMPSDK), which is not served here. Only the members the app
// calls. No consent service is reachable, so initOTSDKData reports an exception and the app takes its
// bundled fallback categories; choices made through the banner or category updates are kept in memory
// and returned by getSavedConsentProfile.
using System;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json.Linq;

namespace OneTrust
{
    public class CMPSDK
    {
        public static readonly CMPSDK sharedInstance = new CMPSDK();

        private readonly Dictionary<string, bool> _saved = new Dictionary<string, bool>();
        private readonly Dictionary<string, bool> _pending = new Dictionary<string, bool>();

        public event EventHandler<OneTrustEventArgs> OneTrustEventsSubscription;

        public JObject dataForBanner { get; private set; }

        public JObject dataForPreferenceCenter { get; private set; }

        public JArray groupsDataForUIBinding { get; private set; }

        public JArray getSavedConsentProfile()
        {
            lock (_saved)
            {
                return new JArray(_saved.Select(entry => new JObject
                {
                    ["CustomGroupId"] = entry.Key,
                    ["consent_status"] = entry.Value ? "active" : "inactive",
                }));
            }
        }

        public void initOTSDKData(Dictionary<string, string> sdkParams, Action<initOTSDKDataCallbackPayload> callback)
        {
            sdkParams.TryGetValue("domaindata_url", out var url);
            callback(new initOTSDKDataCallbackPayload
            {
                hasException = true,
                exception = new InvalidOperationException($"The consent service at '{url}' is not reachable."),
                shouldShowBanner = true,
            });
        }

        public void bannerAccept() => SetAll(true, OneTrustEvent.EventNamesEnum.OTBannerAcceptAllButtonClick);

        public void bannerRejectAll() => SetAll(false, OneTrustEvent.EventNamesEnum.OTBannerRejectAllButtonClick);

        public void updateConsentValueForCategory(string customGroupId, bool consentGiven)
        {
            lock (_saved)
                _pending[customGroupId] = consentGiven;
        }

        public void saveChanges()
        {
            lock (_saved)
            {
                foreach (var entry in _pending)
                    _saved[entry.Key] = entry.Value;
                _pending.Clear();
            }
            Raise(OneTrustEvent.EventNamesEnum.OTConsentUpdated);
        }

        private void SetAll(bool consentGiven, OneTrustEvent.EventNamesEnum eventName)
        {
            lock (_saved)
            {
                foreach (var key in _saved.Keys.ToList())
                    _saved[key] = consentGiven;
            }
            Raise(eventName);
            Raise(OneTrustEvent.EventNamesEnum.OTConsentUpdated);
        }

        private void Raise(OneTrustEvent.EventNamesEnum eventName) =>
            OneTrustEventsSubscription?.Invoke(this, new OneTrustEventArgs(eventName, null));
    }

    public class initOTSDKDataCallbackPayload
    {
        public bool hasException { get; set; }

        public Exception exception { get; set; }

        public bool shouldShowBanner { get; set; }

        public override string ToString() => $"hasException={hasException}, shouldShowBanner={shouldShowBanner}, exception={exception?.Message}";
    }

    public class OneTrustEventArgs : EventArgs
    {
        public OneTrustEventArgs(OneTrustEvent.EventNamesEnum eventName, JObject eventPropertybag)
        {
            this.eventName = eventName;
            this.eventPropertybag = eventPropertybag;
        }

        public OneTrustEvent.EventNamesEnum eventName { get; }

        public JObject eventPropertybag { get; }
    }

    public static class OneTrustEvent
    {
        public enum EventNamesEnum
        {
            OTSDKDataReceived,
            OTBannerLoaded,
            OTBannerClosed,
            OTBannerRejectAllButtonClick,
            OTBannerAcceptAllButtonClick,
            OTBannerModified,
            OTCompassBannerClick,
            BannerDidClickedSaveSettings,
            OTUILoaded,
            OTUIClosed,
            OTPopUpUISourceChanged,
            OTPreferenceCenterAcceptAllButtonHandler,
            OTPreferenceCenterRejectAllButtonHandler,
            OTConsentUpdated,
            OTPreferenceCenterUpdated,
        }
    }
}
