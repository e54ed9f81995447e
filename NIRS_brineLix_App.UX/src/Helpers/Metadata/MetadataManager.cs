/*
 * Holds the metadata chosen for upcoming measurements as four observable states that start out
 * null: campaign, sample, free-text description and a list of predefined metadata items. It turns
 * them into a MetadataSet on request. A template sets the predefined item list, and later value
 * updates only change items already in that list, leave read-only items unchanged and keep the
 * rest. BuildMetadataSet combines the predefined items, a non-blank description and, when
 * geolocation is enabled and a location is known, latitude and longitude. ClearCache overrides the
 * Cache base and resets all four states.
 */
using NIRS_brineLix_App.Extensions;
using NIRS_brineLix_App.Models.Measurement.MetadataSet;
using NIRS_brineLix_App.Models.Metadata;
using NIRS_brineLix_App.Models.Metadata.Predefined;
using NIRS_brineLix_App.Models.Observable;
using NIRS_brineLix_App.Models.Settings.UserAppSettings.Definitions;
using NIRS_brineLix_App.Services.Logging;
using NIRS_brineLix_App.UX.Extensions;
using NIRS_brineLix_App.UX.Helpers.Geolocation;
using NIRS_brineLix_App.UX.Helpers.User;
using NIRS_brineLix_App.UX.Helpers.UserSettings;
using NIRS_brineLix_App.UX.Models.Metadata;
using NIRS_brineLix_App.UX.Models.Metadata.Predefined;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Threading.Tasks;

namespace NIRS_brineLix_App.UX.Helpers.Metadata
{
    public class MetadataManager : Cache, IMetadataManager
    {
        readonly IGeolocator _geolocator;
        readonly ILoggingService _loggingService;
        readonly IUserAppSettingsManager _userAppSettingsManager;

        readonly StateSubject<Campaign> _currentCampaign = new StateSubject<Campaign>(null);
        readonly StateSubject<Sample> _currentSample = new StateSubject<Sample>(null);
        readonly StateSubject<string> _currentDescription = new StateSubject<string>(null);
        readonly StateSubject<IPredefinedMetadataItems> _currentPredefinedMetadataItems
            = new StateSubject<IPredefinedMetadataItems>(null);

        public MetadataManager(IGeolocator geolocator,
                               ILoggingService loggingService,
                               IUserManager userManager,
                               IUserAppSettingsManager userAppSettingsManager)
            : base(userManager)
        {
            Preconditions.ThrowIfNull(geolocator, nameof(geolocator));
            Preconditions.ThrowIfNull(loggingService, nameof(loggingService));
            Preconditions.ThrowIfNull(userAppSettingsManager, nameof(userAppSettingsManager));

            _geolocator = geolocator;
            _loggingService = loggingService;
            _userAppSettingsManager = userAppSettingsManager;
        }

        /// <summary>
        /// Callers receive observable views of the states; values change only through the Set
        /// methods of this class.
        /// </summary>
        public IObservableState<Campaign> CurrentCampaign => _currentCampaign.AsObservableState();
        public IObservableState<Sample> CurrentSample => _currentSample.AsObservableState();
        public IObservableState<string> CurrentDescription => _currentDescription.AsObservableState();
        public IObservableState<IPredefinedMetadataItems> CurrentPredefinedMetadataItems => _currentPredefinedMetadataItems.AsObservableState();

        public void SetCurrentCampaign(Campaign campaign)
        {
            _currentCampaign.SetValue(campaign);
        }

        public void SetCurrentDescription(string description)
        {
            _currentDescription.SetValue(description);
        }

        public void SetCurrentSample(string sampleIdentifier)
        {
            _currentSample.SetValue(BuildSample(sampleIdentifier));
        }

        private static Sample BuildSample(string sampleIdentifier)
        {
            // A null, empty or whitespace identifier clears the current sample instead of creating
            // one.
            if (string.IsNullOrWhiteSpace(sampleIdentifier))
            {
                return null;
            }
            else
            {
                // Every non-blank identifier becomes a sample with the same fixed source label.
                return new Sample(sampleIdentifier, "QR code");
            }
        }

        public void SetCurrentPredefinedMetadataItems(IEnumerable<IPredefinedMetadataWithValue> predefinedMetadataWithValue)
        {
            // Null input, or no predefined items loaded yet, leaves the state untouched, so values
            // can never add items that the template did not define.
            if (predefinedMetadataWithValue is null)
            {
                return;
            }

            var predefinedMetadataItems = CurrentPredefinedMetadataItems.Value;

            if(predefinedMetadataItems == null || !predefinedMetadataItems.Any())
            {
                return;
            }

            // ToDictionary throws if two inputs share a key. Example: items A, B and C with input
            // {B: "5", D: "x"} yield A and C unchanged, B with value "5" unless it is read-only,
            // and D ignored.
            var valueByKey = predefinedMetadataWithValue.ToDictionary(item => item.PredefinedMetadata.Key, item => item.Value);

            var newPredefinedMetadataItems = new PredefinedMetadataItems(
                predefinedMetadataItems.Select(predefinedItem => CreateItemWithValue(predefinedItem, valueByKey))
                );

            _currentPredefinedMetadataItems.SetValue(newPredefinedMetadataItems);
        }

        private IPredefinedMetadataItem CreateItemWithValue(IPredefinedMetadataItem predefinedItem,
                                                            Dictionary<string, string> valueByKey)
        {
            // Items with no matching key are returned as they are; read-only items are also kept
            // as they are, with a warning logged.
            if (!valueByKey.TryGetValue(predefinedItem.PredefinedMetadata.Key, out var value))
            {
                return predefinedItem;
            }

            if (predefinedItem.PredefinedMetadata.IsReadOnly)
            {
                _loggingService.LogWarning("Tried to set readonly metadata");
                return predefinedItem;
            }

            return PredefinedMetadataItem
                .Create(predefinedItem.PredefinedMetadata, value);
        }

        public void SetPredefinedMetadataTemplate(IPredefinedMetadataTemplate predefinedMetadataTemplate)
        {
            // Replaces the whole item list, and each item takes the template's own value, so
            // values set earlier through SetCurrentPredefinedMetadataItems are dropped.
            Preconditions.ThrowIfNull(predefinedMetadataTemplate, nameof(predefinedMetadataTemplate));

            var predefinedMetadataItems = predefinedMetadataTemplate
                                        .Select(predefinedMetadata => PredefinedMetadataItem
                                            .Create(predefinedMetadata, predefinedMetadata.Value));

            _currentPredefinedMetadataItems.SetValue(new PredefinedMetadataItems(predefinedMetadataItems));
        }

        public async Task<MetadataSet> BuildMetadataSet()
        {
            // Campaign and sample are read before the location is awaited, so they reflect the
            // state at the moment of the call.
            var campaign = CurrentCampaign.Value;
            var sample = CurrentSample.Value;
            var metadata = await CreateMetadata();
            return new MetadataSet(campaign, sample, metadata);
        }

        private async Task<List<MetadataItem>> CreateMetadata()
        {
            var nirsMetaDataList = new List<MetadataItem>();

            AddPredefinedMetadataIfAvailable(nirsMetaDataList);
            AddDescriptionIfAvailable(nirsMetaDataList);
            await AddLocationIfAvailable(nirsMetaDataList);

            // Items are ordered predefined first, then the description, then latitude and
            // longitude; an empty list becomes null, so the set then carries no metadata list.
            return nirsMetaDataList.Count > 0 ? nirsMetaDataList : null;
        }
        private void AddPredefinedMetadataIfAvailable(List<MetadataItem> nirsMetaDataList)
        {
            var predefinedMetadataItems = CurrentPredefinedMetadataItems.Value;

            if (predefinedMetadataItems == null)
            {
                return;
            }

            nirsMetaDataList.AddRange(predefinedMetadataItems.ToMetadataItems());
        }
        private void AddDescriptionIfAvailable(List<MetadataItem> nirsMetaDataList)
        {
            var description = CurrentDescription.Value;

            // Whitespace-only descriptions are skipped; any other description becomes one
            // string-typed comment item in the User group.
            if (string.IsNullOrWhiteSpace(description))
            {
                return;
            }

            var descriptionMetaData = new MetadataItem("User", "Comment", "String", description, "");
            nirsMetaDataList.Add(descriptionMetaData);
        }

        private async Task AddLocationIfAvailable(List<MetadataItem> nirsMetaDataList)
        {
            // With geolocation disabled no location is requested at all, and a null latest
            // location adds nothing.
            if (!_userAppSettingsManager.IsGeolocatorActive)
            {
                return;
            }

            var geolocation = await _geolocator.GetLatestLocation();

            if (geolocation == null)
            {
                return;
            }

            // Invariant culture keeps '.' as the decimal separator, so 48.5 is written as "48.5"
            // even under a locale that writes "48,5".
            var latitudeMetaData = new MetadataItem("Device", "Latitude", "Double", geolocation.Latitude.ToString(CultureInfo.InvariantCulture), "");
            var longitudeMetaData = new MetadataItem("Device", "Longitude", "Double", geolocation.Longitude.ToString(CultureInfo.InvariantCulture), "");

            nirsMetaDataList.Add(latitudeMetaData);
            nirsMetaDataList.Add(longitudeMetaData);
        }

        public override void ClearCache()
        {
            // All four states return to null, the same values they start with.
            _currentCampaign.SetValue(null);
            _currentDescription.SetValue(null);
            _currentSample.SetValue(null);
            _currentPredefinedMetadataItems.SetValue(null);
        }
    }
}
