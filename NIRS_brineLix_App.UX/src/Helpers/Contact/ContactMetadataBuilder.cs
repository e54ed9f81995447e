/*
 * Assembles the ordered key/value metadata that is attached to feedback and support mails. Both
 * public builders start from BuildCommonMetadata, which reads platform, device, app and
 * hardware-abstraction details from the injected info services and adds a fixed "Cloud API" entry.
 * Each builder then inserts its own entries at the front or appends them at the end. Build adds a
 * device id and caller-supplied pairs, while BuildExtended awaits the backend version and adds it
 * together with the current backend stage. Every call returns a new dictionary, so callers may
 * change it without affecting later calls.
 */
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Threading.Tasks;
using NIRS_brineLix_App.Extensions;
using NIRS_brineLix_App.Models.Backend;
using NIRS_brineLix_App.Models.HardwareAbstraction;
using NIRS_brineLix_App.Models.Spectrometer;
using NIRS_brineLix_App.Services.AppInfo;
using NIRS_brineLix_App.Services.Backend;
using NIRS_brineLix_App.Services.DeviceInfo;
using NIRS_brineLix_App.UX.Helpers.Backend;

namespace NIRS_brineLix_App.UX.Helpers.Contact
{
    using Spectrometer = NIRS_brineLix_App.Models.Spectrometer.Spectrometer;
    public class ContactMetadataBuilder : IContactMetadataBuilder
    {
        private readonly IAppInfo _appInfo;
        private readonly IBackendHelper _backendHelper;
        private readonly IBackendService _backendService;
        private readonly IDeviceInfo _deviceInfo;
        private readonly IHardwareAbstractionInfo _hardwareAbstractionInfo;

        public ContactMetadataBuilder(IAppInfo appInfo, IBackendHelper backendHelper, IBackendService backendService, IDeviceInfo deviceInfo, IHardwareAbstractionInfo hardwareAbstractionInfo)
        {
            Preconditions.ThrowIfNull(appInfo, nameof(appInfo));
            Preconditions.ThrowIfNull(backendHelper, nameof(backendHelper));
            Preconditions.ThrowIfNull(backendService, nameof(backendService));
            Preconditions.ThrowIfNull(deviceInfo, nameof(deviceInfo));
            Preconditions.ThrowIfNull(hardwareAbstractionInfo, nameof(hardwareAbstractionInfo));

            _appInfo = appInfo;
            _backendHelper = backendHelper;
            _backendService = backendService;
            _deviceInfo = deviceInfo;
            _hardwareAbstractionInfo = hardwareAbstractionInfo;
        }

        /// <summary>
        /// For a spectrometer and one extra pair, the order is DeviceId, then the eight common
        /// entries, then the extra pair. A key in additionalMetadata that matches a common key
        /// makes OrderedDictionary.Add throw ArgumentException.
        /// </summary>
        public OrderedDictionary Build(Spectrometer spectrometer, Dictionary<string, string> additionalMetadata)
        {
            OrderedDictionary metadata = BuildCommonMetadata();

            // Without a spectrometer, the DeviceId entry is left out entirely.
            if (spectrometer != null)
            {
                metadata.Insert(0, "DeviceId", spectrometer.HardwareInfo.HardwareIdentifier);
            }

            // A null dictionary skips this step. Pairs are appended in the dictionary's
            // enumeration order.
            additionalMetadata?.ForEach(item =>
            {
                metadata.Add(item.Key, item.Value);
            });

            return metadata;
        }

        public async Task<OrderedDictionary> BuildExtended()
        {
            // The backend call is awaited before anything is built and is not wrapped, so its
            // exceptions reach the caller. A null version gives a null "Cloud version" value.
            BackendVersion backendVersion = await _backendService.GetBackendVersion();

            OrderedDictionary metadata = BuildCommonMetadata();
            metadata.Insert(0, "Cloud version", backendVersion?.BuildId);
            // Inserting at index 1 after index 0 gives the order Cloud version, Stage, then the
            // common entries.
            metadata.Insert(1, "Stage", _backendHelper.CurrentBackendConfiguration.Stage);
            return metadata;
        }

        private OrderedDictionary BuildCommonMetadata()
        {
            var metadata = new OrderedDictionary
            {
                { "Platform", _deviceInfo.PlatformName },
                { "Platform version", _deviceInfo.PlatformVersion },
                { "Device manifacturer", _deviceInfo.Manifacturer },
                { "Device model", _deviceInfo.Model },
                { "App version", _appInfo.Version },
                { "App build", _appInfo.Build },
                { "HAL version", _hardwareAbstractionInfo.Version },
                { "Cloud API", "10" },
            };
            return metadata;
        }
    }
}
