/*
 * Creates a calibration handler for a connected spectrometer, passing it the registrator,
 * reference helper, calibration service, exception helper and logging service the factory
 * received. Each call builds a new handler, and the factory keeps none itself. If construction
 * throws, the exception helper logs it and shows a dialog, and the caller receives null instead of
 * an exception.
 */
using System;
using System.Threading.Tasks;
using NIRS_brineLix_App.Models.Spectrometer;
using NIRS_brineLix_App.Services.Calibration;
using NIRS_brineLix_App.Services.Logging;
using NIRS_brineLix_App.UX.Helpers.Backend;
using NIRS_brineLix_App.UX.Helpers.Calibration;
using NIRS_brineLix_App.UX.Helpers.CalibrationReference;
using NIRS_brineLix_App.UX.Helpers.Exception;


namespace NIRS_brineLix_App.UX.Factories.Calibration
{
    public class CalibrationHandlerFactory : ICalibrationHandlerFactory
    {
        private readonly IAppRegistrator _appRegistrator;
        private readonly ICalibrationReferenceHelper _calibrationReferenceHelper;
        private readonly ICalibrationService _calibrationService;
        private readonly IExceptionHelper _exceptionHelper;
        private readonly ILoggingService _loggingService;

        public CalibrationHandlerFactory(
            IAppRegistrator appRegistrator,
            ICalibrationReferenceHelper calibrationReferenceHelper,
            ICalibrationService calibrationService,
            IExceptionHelper exceptionHelper,
            ILoggingService loggingService
        )
        {
            Preconditions.ThrowIfNull(appRegistrator, nameof(appRegistrator));
            Preconditions.ThrowIfNull(calibrationReferenceHelper, nameof(calibrationReferenceHelper));
            Preconditions.ThrowIfNull(calibrationService, nameof(calibrationService));
            Preconditions.ThrowIfNull(exceptionHelper, nameof(exceptionHelper));
            Preconditions.ThrowIfNull(loggingService, nameof(loggingService));

            _appRegistrator = appRegistrator;
            _calibrationReferenceHelper = calibrationReferenceHelper;
            _calibrationService = calibrationService;
            _exceptionHelper = exceptionHelper;
            _loggingService = loggingService;
        }

        /// <summary>
        /// The only await is on the failure path, so on success the task completes with the new
        /// handler at once. A null result means construction failed and has already been reported.
        /// </summary>
        public async Task<ICalibrationHandler> Create(ConnectedSpectrometer connectedSpectrometer)
        {
            // A null spectrometer throws here, outside the try, so that error reaches the caller
            // instead of turning into a null result.
            Preconditions.ThrowIfNull(connectedSpectrometer, nameof(connectedSpectrometer));

            try
            {
                return new CalibrationHandler(
                    connectedSpectrometer,
                    _appRegistrator,
                    _calibrationReferenceHelper,
                    _calibrationService,
                    _exceptionHelper,
                    _loggingService
                );
            }
            catch (Exception e)
            {
                await _exceptionHelper.LogExceptionAndShowDialog(e, nameof(Create));
                return null;
            }
        }
    }
}
