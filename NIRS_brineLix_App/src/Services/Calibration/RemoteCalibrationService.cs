/*
 * Asks the remote "enduser/calibrationData" endpoint whether calibration data is valid. On success
 * it returns the server's copy, and a rejection becomes a locally invalidated result instead of an
 * exception.
 */
using NIRS_brineLix_App.Models.Api;
using NIRS_brineLix_App.Models.Authentication;
using NIRS_brineLix_App.Models.Calibration;
using NIRS_brineLix_App.Services.Api;
using System.Net;
using System.Threading.Tasks;

namespace NIRS_brineLix_App.Services.Calibration
{
    public class RemoteCalibrationService : IRemoteCalibrationService, ICalibrationService
    {
        private readonly IApiService _apiService;

        /// <summary>
        /// Inits Remote service.
        /// </summary>
        public RemoteCalibrationService(IApiService apiService)
        {
            Preconditions.ThrowIfNull(apiService, nameof(apiService));
            _apiService = apiService;
        }

        /// <summary>
        /// Calls Remote service to check if the Calibration Data Request is valid.
        /// </summary>
        public async Task<CalibrationData> EvaluateCalibrationData(CalibrationData calibrationData)
        {
            Preconditions.ThrowIfNull(calibrationData, nameof(calibrationData));

            try
            {
                // On success the object returned by the server is used, not the argument.
                return await _apiService.Post<CalibrationData, CalibrationData>(calibrationData, new ApiUriBuilder("enduser/calibrationData"), AuthenticationMode.Silent);
            }
            catch (Exceptions.Api.ApiUnsuccessfulResponseException ex) when (ex.Response.Message.StatusCode == HttpStatusCode.NotAcceptable)
            {
                // A 406 Not Acceptable status means the data was rejected, so the caller's own
                // object is marked invalid and returned. Any other failure still propagates as an
                // exception.
                calibrationData.Invalidate();
                return calibrationData;
            }
        }
    }
}
