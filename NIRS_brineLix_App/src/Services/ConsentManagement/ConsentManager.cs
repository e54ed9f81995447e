/*
 * Keeps the app's consent choices in sync between a consent SDK, reached through the wrapper, and
 * a local repository, and turns those choices into enable or disable calls on controllable SDKs.
 * InitOneTrustSDKData starts the SDK. Its callback builds categories from the SDK's UI binding
 * data, or from a bundled fallback when the SDK reports an exception, and on its first run applies
 * consent and releases WaitForInitializationAsync. Later SDK events re-read the data and raise
 * update events only for changed parts. AcceptAll, RejectAll and SaveConsentAndApply edit the
 * shared category list, persist it and apply it.
 */
using Newtonsoft.Json.Linq;
using NIRS_brineLix_App.Extensions;
using NIRS_brineLix_App.Models.ConsentManagement;
using NIRS_brineLix_App.Models.Logging;
using NIRS_brineLix_App.Repositories.ConsentManagement;
using NIRS_brineLix_App.Resources;
using NIRS_brineLix_App.Services.Logging;
using NIRS_brineLix_App.Services.Resource;
using OneTrust;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;

namespace NIRS_brineLix_App.Services.ConsentManagement
{
    public class ConsentManager : IConsentManager
    {
        /// <summary>
        /// Each of these four events is raised only when the matching SDK data differs from the
        /// cached copy, as decided in EvaluateNewValuesAndRaiseEvents.
        /// </summary>
        public event EventHandler DataForBannerUpdatedEvent;
        public event EventHandler DataForPreferenceCenterUpdatedEvent;
        public event EventHandler GroupsDataForUIBindingUpdatedEvent;
        public event EventHandler SavedConsentProfileUpdatedEvent;

        private readonly ILoggingService _loggingService;
        private readonly ISdkControlManagement _sdkControlManagement;

        private readonly ICmpsdkWrapper _cmpsdkWrapper;
        private readonly IConsentManagementRepository _consentManagementRepository;

        private readonly ConsentConfiguration _consentConfiguration;
        private readonly JArray _fallBackResponse;

        /// <summary>
        /// Last payload from the SDK's init callback; it stays null until that callback runs, and
        /// ShouldShowBanner treats null as "show".
        /// </summary>
        private initOTSDKDataCallbackPayload _callbackPayload = null;

        /// <summary>
        /// Cached copies of the SDK data last seen, compared with JToken.DeepEquals to detect
        /// changes; each is null until first read.
        /// </summary>
        private JArray _latestGroupsDataForUIBinding = null;
        private JObject _latestDataForBanner = null;
        private JObject _latestDataForPreferenceCenter = null;
        private JArray _latestSavedConsentProfile = null;

        /// <summary>
        /// Saved profile entries that pass ConsentItem.IsSdk. While this is null, ConsentHasChanged
        /// reports no change for every key.
        /// </summary>
        private List<ConsentItem> _savedConsentProfile = null;

        private List<ConsentCategory> _consentCategories = new List<ConsentCategory>();
        /// <summary>
        /// Wraps the current list without copying it, so callers get the same mutable category
        /// objects that SetConsentForAllCategories edits. A new wrapper is made on each read, so it
        /// follows later replacements of the list.
        /// </summary>
        public ReadOnlyCollection<ConsentCategory> ConsentCategories => new ReadOnlyCollection<ConsentCategory>(_consentCategories);

        public bool Initialized { get; set; }
        public bool OTServiceAvailable { get; set; }

        public JObject PreferenceCenterData => _cmpsdkWrapper.DataForPreferenceCenter;

        /// <summary>
        /// Returns if the Banner should be presented, based on
        /// - if OneTrust is available, the CallbackPayload and the ConsentStatus
        /// - if OneTrust is not available, the apps internal Prompt State
        /// </summary>
        public bool ShouldShowBanner
        {
            get
            {
                // Without the SDK, the repository flag is set to true by SaveConsent, so the
                // banner keeps showing until consent has been saved once.
                if (OTServiceAvailable)
                    return _callbackPayload == null || _callbackPayload.hasException
                            ? true
                            : _callbackPayload.shouldShowBanner;
                else return !_consentManagementRepository.WereConsentSettingsPrompted;
            }
        }

        /// <summary>
        /// Completed in the first HandleCallbackPayload run; TrySetResult turns any later
        /// completion into a no-op.
        /// </summary>
        private readonly TaskCompletionSource<object> _taskCompletionSource = new TaskCompletionSource<object>();

        public ConsentManager(ICmpsdkWrapper cmpsdkWrapper,
                IConsentManagementRepository consentManagementRepository,
                ILoggingService loggingService,
                IResourceService resourceService,
                ISdkControlManagement sdkControlManagement)
        {
            Preconditions.ThrowIfNull(cmpsdkWrapper, nameof(cmpsdkWrapper));
            Preconditions.ThrowIfNull(consentManagementRepository, nameof(consentManagementRepository));
            Preconditions.ThrowIfNull(loggingService, nameof(loggingService));
            Preconditions.ThrowIfNull(resourceService, nameof(resourceService));
            Preconditions.ThrowIfNull(sdkControlManagement, nameof(sdkControlManagement));

            _cmpsdkWrapper = cmpsdkWrapper;
            _consentManagementRepository = consentManagementRepository;
            _loggingService = loggingService;
            _sdkControlManagement = sdkControlManagement;
            // Both resources are read eagerly, so construction fails if either is missing or
            // malformed, and the fallback must parse as a JSON array.
            _consentConfiguration = resourceService.LoadResourceAs<ConsentConfiguration>("NIRS_brineLix_App.Resources.consent.config.json", typeof(Resources.Resources).Assembly);
            string response = resourceService.LoadResource("NIRS_brineLix_App.Resources.consent.fallback.response.json", typeof(Resources.Resources).Assembly);
            _fallBackResponse = JArray.Parse(response);
        }

        public void InitOneTrustSDKData()
        {
            // Subscribing before InitOtsdkData lets events raised during initialization reach the
            // handler; calling this method twice subscribes the handler twice.
            _cmpsdkWrapper.OneTrustEventsSubscription += CmpsdkWrapper_OneTrustEventsSubscription;
            var customConfig = new Dictionary<string, string>
            {
                { "domaindata_url", _consentConfiguration.DomainDataUrl },
                { "storageLocation", _consentConfiguration.StorageLocation },
                { "domainIdentifier", _consentConfiguration.DomainIdentifier },
                { "languageCode", "en" },
                { "apiVersion", _consentConfiguration.ApiVersion }
            };
            _cmpsdkWrapper.InitOtsdkData(customConfig, HandleCallbackPayload);

            // Reads the saved profile at once. If the wrapper has no profile yet, ToObject is
            // called on null and throws NullReferenceException, which is swallowed so
            // initialization carries on.
            try { UpdateConsentProfile(); }
            catch (NullReferenceException) { }
        }

        protected void CmpsdkWrapper_OneTrustEventsSubscription(object sender, OneTrustEventArgs e)
        {
            // Events in the first group are only logged. The four consent and preference-center
            // events trigger a fresh comparison of all SDK data, and any other event is ignored.
            switch (e.eventName)
            {
                case OneTrustEvent.EventNamesEnum.OTSDKDataReceived:
                case OneTrustEvent.EventNamesEnum.OTBannerLoaded:
                case OneTrustEvent.EventNamesEnum.OTBannerClosed:
                case OneTrustEvent.EventNamesEnum.OTBannerRejectAllButtonClick:
                case OneTrustEvent.EventNamesEnum.OTBannerAcceptAllButtonClick:
                case OneTrustEvent.EventNamesEnum.OTBannerModified:
                case OneTrustEvent.EventNamesEnum.OTCompassBannerClick:
                case OneTrustEvent.EventNamesEnum.BannerDidClickedSaveSettings:
                case OneTrustEvent.EventNamesEnum.OTUILoaded:
                case OneTrustEvent.EventNamesEnum.OTUIClosed:
                case OneTrustEvent.EventNamesEnum.OTPopUpUISourceChanged:
                    _loggingService.LogInfo("Untracked OneTrustEvent received", LogUtils.AppProperties.AddOneTrustEventArgs(e), nameof(CmpsdkWrapper_OneTrustEventsSubscription));
                    break;
                case OneTrustEvent.EventNamesEnum.OTPreferenceCenterAcceptAllButtonHandler:
                case OneTrustEvent.EventNamesEnum.OTPreferenceCenterRejectAllButtonHandler:
                case OneTrustEvent.EventNamesEnum.OTConsentUpdated:
                case OneTrustEvent.EventNamesEnum.OTPreferenceCenterUpdated:
                    EvaluateNewValuesAndRaiseEvents();
                    break;
                default:
                    break;
            };
        }

        protected void HandleCallbackPayload(initOTSDKDataCallbackPayload callbackPayload)
        {
            _callbackPayload = callbackPayload;
            // An SDK failure puts the manager in local-only mode. ShouldShowBanner then uses the
            // repository flag, SaveConsent skips SDK calls, and categories come from the bundled
            // fallback response.
            if (callbackPayload.hasException)
            {
                OTServiceAvailable = false;
                _loggingService.LogError(callbackPayload.exception, LogUtils.AppProperties, nameof(HandleCallbackPayload), new TextLogAttachment("callbackPayload", callbackPayload.ToString()));
                _consentCategories = GenerateConsentCategoryList(_fallBackResponse);
            }
            else
            {
                OTServiceAvailable = true;
                // The refresh runs first because it fills _savedConsentProfile and the category
                // list, which UploadLocalConsentProfile compares and saves.
                EvaluateNewValuesAndRaiseEvents();
                UploadLocalConsentProfile();
            }

            // Only the first callback applies consent to SDKs and completes the initialization
            // task; later callbacks just refresh data.
            if (!Initialized)
            {
                Initialized = true;

                var items = GetConsentCategoryItems();
                ApplyConsentToSdks(items);

                _taskCompletionSource.TrySetResult(new object());
            }
        }

        private void EvaluateNewValuesAndRaiseEvents()
        {
            // Each block updates its cache and raises its event only if the new SDK value differs
            // structurally. DeepEquals counts two nulls as equal, so data that stays missing
            // raises nothing.
            if (!JToken.DeepEquals(_cmpsdkWrapper.DataForBanner, _latestDataForBanner))
            {
                _latestDataForBanner = _cmpsdkWrapper.DataForBanner;
                DataForBannerUpdatedEvent?.Invoke(this, EventArgs.Empty);
            }

            if (!JToken.DeepEquals(_cmpsdkWrapper.DataForPreferenceCenter, _latestDataForPreferenceCenter))
            {
                _latestDataForPreferenceCenter = _cmpsdkWrapper.DataForPreferenceCenter;
                DataForPreferenceCenterUpdatedEvent?.Invoke(this, EventArgs.Empty);
            }

            if (!JToken.DeepEquals(_cmpsdkWrapper.GetSavedConsentProfile, _latestSavedConsentProfile))
            {
                UpdateConsentProfile();
            }

            if (!JToken.DeepEquals(_cmpsdkWrapper.GroupsDataForUIBinding, _latestGroupsDataForUIBinding))
            {
                _latestGroupsDataForUIBinding = _cmpsdkWrapper.GroupsDataForUIBinding;
                // The list is rebuilt from scratch, so ConsentCategory objects obtained earlier
                // are no longer the ones SaveConsentAndApply reads.
                _consentCategories = GenerateConsentCategoryList(_latestGroupsDataForUIBinding);
                GroupsDataForUIBindingUpdatedEvent?.Invoke(this, EventArgs.Empty);
            }
        }

        protected void UpdateConsentProfile()
        {
            _latestSavedConsentProfile = _cmpsdkWrapper.GetSavedConsentProfile;
            // A profile whose JSON converts to null yields an empty list, so the filter below
            // always has a list to work on.
            var items = _latestSavedConsentProfile.ToObject<List<ConsentItem>>() ?? new List<ConsentItem>();

            _savedConsentProfile = items.Where(c => c.IsSdk()).ToList();
            SavedConsentProfileUpdatedEvent?.Invoke(this, EventArgs.Empty);
        }

        private List<ConsentCategory> GenerateConsentCategoryList(JArray groupsDataForUIBinding)
        {
            // Example: an entry with CustomGroupId "C0001" is skipped. An entry with an empty
            // Parent becomes a category, and an entry whose Parent equals that category's
            // CustomGroupId becomes its item.
            var (consentCategories, consentCategoryItems) = GetCategoriesAndItems(groupsDataForUIBinding);

            AssignItemsToCategories(consentCategories, consentCategoryItems);

            // Categories left without items are dropped, so they never reach the UI list or the
            // save path.
            return consentCategories.Where(cc => cc.ConsentCategoryItems.Count > 0).ToList();
        }

        private (List<ConsentCategory> Categories, List<ConsentCategoryItem> Items) GetCategoriesAndItems(JArray groupsDataForUIBinding)
        {
            var consentCategories = new List<ConsentCategory>();
            var consentCategoryItems = new List<ConsentCategoryItem>();

            foreach (var entry in groupsDataForUIBinding)
            {
                var entryDict = GetEntryAsDictionary(entry);
                // An entry without CustomGroupId throws ArgumentException, which aborts the whole
                // list build.
                var customGroupId = GetCustomGroupIdOrThrow(entryDict);

                if (IsCookie(customGroupId)) { continue; }

                ClassifyEntryAsCategoryOrSdk(entryDict, consentCategories, consentCategoryItems);
            }

            return (consentCategories, consentCategoryItems);
        }

        /// <summary>
        /// A null entry becomes an empty dictionary, which then fails the CustomGroupId check.
        /// </summary>
        private static Dictionary<string, object> GetEntryAsDictionary(JToken entry) =>
            entry?.ToObject<Dictionary<string, object>>() ?? new Dictionary<string, object>();

        private static object GetCustomGroupIdOrThrow(Dictionary<string, object> entryDict)
        {
            if (!entryDict.TryGetValue("CustomGroupId", out object customGroupId))
            {
                throw new ArgumentException("CustomGroupId not found in GroupsDataForUIBinding item");
            }
            return customGroupId;
        }

        /// <summary>
        /// Ids starting with "C" are skipped entirely, so they become neither categories nor items.
        /// </summary>
        private static bool IsCookie(object customGroupId) => customGroupId.ToString()?.StartsWith("C") ?? false;

        private void ClassifyEntryAsCategoryOrSdk(Dictionary<string, object> entryDict, List<ConsentCategory> consentCategories, List<ConsentCategoryItem> consentCategoryItems)
        {
            // Entries without a Parent key are ignored. An empty Parent marks a top-level
            // category, and any other value names the parent category of an item.
            if (!entryDict.TryGetValue("Parent", out object parent)) { return; }

            // Read again for every classified entry and handed to
            // ConsentCategoryItem.FromDictionary.
            var consentSettings = _consentManagementRepository.GetConsentSettings();

            if (string.IsNullOrEmpty(parent.ToString()))
            {
                var category = ConsentCategory.FromDictionary(entryDict);
                // When FromDictionary returns null, the entry is dropped without an error.
                if (category != null) consentCategories.Add(category);
            }
            else
            {
                var item = ConsentCategoryItem.FromDictionary(entryDict, consentSettings);
                if (item != null) consentCategoryItems.Add(item);
            }
        }

        private static void AssignItemsToCategories(List<ConsentCategory> consentCategories, List<ConsentCategoryItem> consentCategoryItems)
        {
            // Items are grouped by Parent, and each group replaces the matching category's item
            // list. An item whose Parent has no category throws ArgumentException and aborts the
            // build.
            foreach (var itemsGroup in consentCategoryItems.GroupBy(cci => cci.Parent))
            {
                var category = consentCategories.FirstOrDefault(cc => cc.CustomGroupId == itemsGroup.Key);

                if (category == null)
                {
                    throw new ArgumentException("ConsentCategory for Parent \"" + itemsGroup.Key + "\" not found in groupsDataForUIBinding!");
                }

                category.ConsentCategoryItems = itemsGroup.ToList();
            }
        }

        private void UploadLocalConsentProfile()
        {
            var consentSettings = _consentManagementRepository.GetConsentSettings();
            foreach (var item in consentSettings)
            {
                // Only keys starting with "S" are compared. At the first one that differs from the
                // saved profile, all current items are saved once and the loop stops.
                if (IsSdk(item) && ConsentHasChanged(item))
                {
                    var items = GetConsentCategoryItems();
                    SaveConsent(items);
                    break;
                }
            }
        }

        private static bool IsSdk(KeyValuePair<string, bool> item) => item.Key.StartsWith("S");

        private bool ConsentHasChanged(KeyValuePair<string, bool> item)
        {
            var savedItem = _savedConsentProfile?.FirstOrDefault(e => e.CustomGroupId == item.Key);
            if (savedItem == null) { return false; }
            // == and != share precedence and bind left to right, so this reads !((status !=
            // "inactive") == value). Example: a saved "inactive" with local true gives !(false ==
            // true), which is true, meaning changed.
            return !(savedItem.consent_status != "inactive" == item.Value);
        }

        /// <summary>
        /// Completes after the first HandleCallbackPayload; if the SDK never calls back, the
        /// returned task never completes.
        /// </summary>
        public Task WaitForInitializationAsync() => _taskCompletionSource.Task;

        public void AcceptAll()
        {
            // The local save and SDK application happen first; the SDK's own accept-all runs only
            // when the SDK is available.
            SetConsentForAllCategories(true);
            SaveConsentAndApply();

            if (OTServiceAvailable)
            {
                _cmpsdkWrapper.BannerAcceptAll();
            }
        }

        public void RejectAll()
        {
            SetConsentForAllCategories(false);
            SaveConsentAndApply();

            if (OTServiceAvailable)
            {
                _cmpsdkWrapper.BannerRejectAll();
            }
        }

        private void SetConsentForAllCategories(bool consent)
        {
            // Edits the shared category objects in place, which is what GetConsentCategoryItems
            // reads afterwards.
            foreach (var consentCategory in ConsentCategories)
            {
                consentCategory.ConsentCategoryItems.ForEach(item => item.ConsentGiven = consent);
                consentCategory.ConsentGiven = consent;
            }
        }

        public void SaveConsentAndApply()
        {
            var items = GetConsentCategoryItems();
            SaveConsent(items);
            ApplyConsentToSdks(items);
        }

        private List<ConsentCategoryItem> GetConsentCategoryItems() =>
            ConsentCategories.SelectMany(cc => cc.ConsentCategoryItems).ToList();

        private void SaveConsent(List<ConsentCategoryItem> consentCategoryItems)
        {
            // ToDictionary throws ArgumentException if two items share a CustomGroupId.
            var itemKeyValuePairs = consentCategoryItems.ToDictionary(item => item.CustomGroupId, item => item.ConsentGiven);

            // Values go to the SDK only when it is available. The repository always gets them,
            // along with the prompted flag that ShouldShowBanner uses in local-only mode.
            if (OTServiceAvailable)
            {
                itemKeyValuePairs.ForEach(item => _cmpsdkWrapper.UpdateConsentValueForCategory(item.Key, item.Value));
                _cmpsdkWrapper.SaveChanges();
            }

            _consentManagementRepository.WereConsentSettingsPrompted = true;
            _consentManagementRepository.StoreConsentSettings(itemKeyValuePairs);
        }

        private void ApplyConsentToSdks(List<ConsentCategoryItem> consentCategoryItems)
        {
            foreach (ConsentCategoryItem item in consentCategoryItems)
            {
                // Items that are not changeable are left untouched. item.Key must name a
                // registered SdkControl, because EnableSDK and DisableSDK use First and throw for
                // unknown names.
                if (item.IsChangeable)
                {
                    if (item.ConsentGiven) _sdkControlManagement.EnableSDK(item.Key);
                    else _sdkControlManagement.DisableSDK(item.Key);
                }
            }
        }
    }
}
