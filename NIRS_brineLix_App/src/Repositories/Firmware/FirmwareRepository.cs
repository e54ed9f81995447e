/*
 * Downloads a firmware binary from the backend for one firmware entry. The entry's blob reference
 * is appended as a path segment after "enduser/firmware/binary", the bytes are fetched with silent
 * authentication, and the result pairs the original entry with those bytes.
 */
#region

using NIRS_brineLix_App.Exceptions.Firmware;
using NIRS_brineLix_App.Models.Api;
using NIRS_brineLix_App.Models.Authentication;
using NIRS_brineLix_App.Models.Error;
using NIRS_brineLix_App.Models.Firmware;
using NIRS_brineLix_App.Services.Api;
using System.Threading.Tasks;

#endregion

namespace NIRS_brineLix_App.Repositories.Firmware
{
    public class FirmwareRepository : IFirmwareRepository
    {
        private readonly IApiService _apiService;

        public FirmwareRepository(IApiService apiService)
        {
            Preconditions.ThrowIfNull(apiService, nameof(apiService));

            _apiService = apiService;
        }

        /// <summary>
        /// A null entry or a missing blob reference throws before any request is sent.
        /// </summary>
        public async Task<Models.Firmware.Firmware> GetFirmware(FirmwareInfo firmwareInfo)
        {
            Preconditions.ThrowIfNull(firmwareInfo, nameof(firmwareInfo));

            // A firmware entry without a blob reference cannot be downloaded, so it counts as
            // unavailable.
            if (firmwareInfo.FirmwareBlobReference == null)
                throw new FirmwareException(ErrorIdentifier.APP8501_Firmware_FirmwareUnavailable);

            var apiUriBuilder = new ApiUriBuilder("enduser/firmware").AppendPathSegment("binary")
                .AppendPathSegment(firmwareInfo.FirmwareBlobReference);

            // Returns the raw binary bytes rather than deserialized JSON.
            byte[] responseBytes = await _apiService.Get(apiUriBuilder, AuthenticationMode.Silent);

            // The passed-in info travels with the bytes, so callers keep its metadata alongside
            // the binary.
            return new Models.Firmware.Firmware(firmwareInfo, responseBytes);
        }
    }
}
