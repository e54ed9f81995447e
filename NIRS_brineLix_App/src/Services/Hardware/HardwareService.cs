/*
 * Queries the backend about a spectrometer. One call fetches the device configuration and firmware
 * update status, and the other fetches a hardware token for a given app identity. Both calls use
 * silent authentication and identify the device by its hardware identifier. The update status
 * arrives as a private JSON data object that is converted into the app's model. The token is
 * checked against the requested device before it is returned.
 */
using System;
using System.Threading.Tasks;
using Newtonsoft.Json;
using NIRS_brineLix_App.Exceptions.Backend;
using NIRS_brineLix_App.Models.Api;
using NIRS_brineLix_App.Models.Authentication;
using NIRS_brineLix_App.Models.Error;
using NIRS_brineLix_App.Models.Firmware;
using NIRS_brineLix_App.Models.Hardware;
using NIRS_brineLix_App.Models.Spectrometer;
using NIRS_brineLix_App.Services.Api;

namespace NIRS_brineLix_App.Services.Hardware
{
    using Spectrometer = NIRS_brineLix_App.Models.Spectrometer.Spectrometer;
    public class HardwareService : IHardwareService
    {
        private readonly IApiService _apiService;

        public HardwareService(IApiService apiService)
        {
            Preconditions.ThrowIfNull(apiService, nameof(apiService));

            _apiService = apiService;
        }

        /// <summary>
        /// Get the latest external hardware information resp.
        /// device config and firmware update infos.
        /// </summary>
        public async Task<ExternalHardwareInfo> GetExternalHardwareInfo(Spectrometer spectrometer)
        {
            Preconditions.ThrowIfNull(spectrometer, nameof(spectrometer));
            // The firmware version is required because it is sent as a query value, so a null
            // version fails here before any request is made.
            Preconditions.ThrowIfPropertyIsNull(spectrometer.HardwareInfo.FirmwareVersion, nameof(spectrometer.HardwareInfo.FirmwareVersion), nameof(spectrometer));

            var uriBuilder = new ApiUriBuilder("enduser/device")
                .AppendPathSegment("check")
                .SetQuery("deviceId", spectrometer.HardwareInfo.HardwareIdentifier)
                .SetQuery("firmwareVersion", spectrometer.HardwareInfo.FirmwareVersion);

            // Errors from the request propagate unwrapped, and a successful response is
            // deserialized into the private data object below.
            var externalHardwareInfoDto = await _apiService.Get<ExternalHardwareInfoDto>(uriBuilder, AuthenticationMode.Silent);

            // The result takes its hardware identifier from the local spectrometer, not from the
            // response.
            return externalHardwareInfoDto.ToExternalHardwareInfo(spectrometer);
        }

        /// <summary>
        /// Fetch a CTS hardware token for a spectrometer.
        /// </summary>
        public async Task<CtsHardwareToken> GetCtsHardwareToken(Spectrometer spectrometer, Guid appIdentity)
        {
            Preconditions.ThrowIfNull(spectrometer, nameof(spectrometer));

            var uriBuilder = new ApiUriBuilder("enduser/device")
                .AppendPathSegment("token")
                .SetQuery("deviceId", spectrometer.HardwareInfo.HardwareIdentifier)
                .SetQuery("appIdentity", appIdentity);

            var ctsHardwareToken = await _apiService.Get<CtsHardwareToken>(uriBuilder, AuthenticationMode.Silent);
            // A token issued for a different device is rejected, so callers only receive a token
            // whose identifier matches the spectrometer they asked about.
            if (ctsHardwareToken.HardwareIdentifier != spectrometer.HardwareInfo.HardwareIdentifier)
            {
                throw new BackendDataValidationException(ErrorIdentifier.APP8002_Hardware_HardwareTokenValidation);
            }

            return ctsHardwareToken;
        }

        /// <summary>
        /// Json.NET fills this through the constructor marked JsonConstructor, matching JSON
        /// property names to parameter names case-insensitively. Renaming a parameter therefore
        /// leaves that value at its default.
        /// </summary>
        private class ExternalHardwareInfoDto
        {
            private readonly bool _isDeviceConfigUpdateAvailable;
            private readonly string _currentDeviceConfigIdentity;
            private readonly DateTimeOffset? _deviceConfigUpdateMandatoryBy;
            private readonly FirmwareInfo _firmwareInfo;
            private readonly HardwareSetup _hardwareSetup;
            private readonly string _schemaIdentity;

            [JsonConstructor]
            public ExternalHardwareInfoDto(bool updateDeviceConfigAvailable, string currentDeviceConfigIdentity, DateTimeOffset? updateDeviceConfigMandatoryBy, FirmwareInfo firmware, HardwareSetup setup, string schemaIdentity)
            {
                _isDeviceConfigUpdateAvailable = updateDeviceConfigAvailable;
                _currentDeviceConfigIdentity = currentDeviceConfigIdentity;
                _deviceConfigUpdateMandatoryBy = updateDeviceConfigMandatoryBy;
                _firmwareInfo = firmware;
                _hardwareSetup = setup;
                _schemaIdentity = schemaIdentity;
            }

            /// <summary>
            /// The update flag, the mandatory-by date and the firmware details are grouped into one
            /// FirmwareUpdateInfo, and a null mandatory-by date is passed through unchanged.
            /// </summary>
            public ExternalHardwareInfo ToExternalHardwareInfo(Spectrometer spectrometer)
            {
                return new ExternalHardwareInfo(
                    spectrometer.HardwareInfo.HardwareIdentifier,
                    _currentDeviceConfigIdentity,
                    _schemaIdentity,
                    _hardwareSetup,
                    new FirmwareUpdateInfo(
                        _isDeviceConfigUpdateAvailable,
                        _deviceConfigUpdateMandatoryBy,
                        _firmwareInfo));
            }
        }
    }
}
