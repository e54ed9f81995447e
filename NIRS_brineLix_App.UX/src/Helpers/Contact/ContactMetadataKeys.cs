/*
 * Fixed human-readable label strings that serve as keys in contact metadata, covering app,
 * backend, device, platform and firmware details. Because they are constants, each caller has the
 * text compiled in, so changing a label changes what rebuilt callers write.
 */
namespace NIRS_brineLix_App.UX.Helpers.Contact
{
    public static class ContactMetadataKeys
    {
        /// <summary>
        /// The key text differs from the member name: ApiVersion is labelled Cloud API.
        /// </summary>
        public const string ApiVersion = "Cloud API";
        public const string AppBuild = "App build";
        public const string AppVersion = "App version";
        public const string BackendStage = "Stage";
        public const string BackendVersion = "Cloud version";
        public const string DeviceManifacturer = "Device manifacturer";
        public const string DeviceModel = "Device model";
        public const string FirmwareDownloadFailure = "Firmware download failure";
        public const string FirmwareUpdateFailure = "Firmware update failure";
        public const string HalVersion = "HAL version";
        public const string PlatformName = "Platform";
        public const string PlatformVersion = "Platform version";
        /// <summary>
        /// Unlike the other keys, this one is a single CamelCase word rather than a spaced label.
        /// </summary>
        public const string HardwareIdentifier = "DeviceId";
    }
}
