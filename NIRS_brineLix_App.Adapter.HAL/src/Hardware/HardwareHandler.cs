/*
 * Wraps a HAL device behind the app's hardware interface. It forwards device events (button,
 * error, disconnect, calibration request, firmware progress) as app events and pushes converted
 * device status into an observable state. It also runs initialization, settings changes, firmware
 * update, calibration and measurement. Each device call goes through a private wrapper that logs
 * before and after and turns any thrown exception into an app exception via _exceptionCreator,
 * using the error handler for that operation area. The constructor wires all subscriptions and
 * Dispose removes them. Dispose runs its body once, whether it is called directly or triggered by
 * the device's disconnect event.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using NIRS_brineLix_App.Adapter.HAL.Conversion;
using NIRS_brineLix_App.Adapter.HAL.Error;
using NIRS_brineLix_App.Adapter.HAL.Logging;
using NIRS_brineLix_App.Events.Firmware;
using NIRS_brineLix_App.Events.Hardware;
using NIRS_brineLix_App.Exceptions.Hardware;
using NIRS_brineLix_App.Extensions;
using NIRS_brineLix_App.Models;
using NIRS_brineLix_App.Models.Calibration;
using HardwareAdapterErrorIdentifier = NIRS_brineLix_App.Models.Error.ErrorIdentifier;
using NIRS_brineLix_App.Models.Firmware;
using NIRS_brineLix_App.Models.Hardware;
using NIRS_brineLix_App.Models.Measurement;
using NIRS_brineLix_App.Models.Observable;
using NIRS_brineLix_App.Services.Logging;
using NIRS_brinelix_HAL.Base;
using NIRS_brinelix_HAL.Base.Events;
using NIRS_brinelix_HAL.Base.Models;
using NIRS_brinelix_HAL.Devices;
using HalMeasurement = NIRS_brinelix_HAL.Base.Models.Measurement;
using CalibrationProcess = NIRS_brineLix_App.Models.Calibration.CalibrationProcess;

namespace NIRS_brineLix_App.Adapter.HAL.Hardware {
    /// <summary>
    /// Adapter for <see cref="IDeviceAsync"/>
    /// </summary>
    internal class HardwareHandler : IHardwareHandler, IDisposable {
        private readonly IDeviceAsync _device;
        private readonly IExceptionCreator _exceptionCreator;
        private readonly IHalToAppConverter _halToAppConverter;
        private readonly ILoggingService _loggingService;
        /// <summary>
        /// One handler per operation area, each from its own Create call. A successful operation
        /// resets only the handler of its own area.
        /// </summary>
        private readonly IErrorHandler _calibrationErrorHandler;
        private readonly IErrorHandler _firmwareUpdateErrorHandler;
        private readonly IErrorHandler _genericErrorHandler;
        private readonly IErrorHandler _initializationErrorHandler;
        private readonly IErrorHandler _measurementErrorHandler;
        private readonly IHardwareSpecificsHandler _hardwareSpecificsHandler;
        /// <summary>
        /// Status stays Unknown until the device status subject publishes. Settings stay Unknown
        /// until InitializeDevice or RequestSettingsChange stores a value.
        /// </summary>
        private readonly StateSubject<HardwareStatus> _hardwareStatus = new StateSubject<HardwareStatus>(Models.Hardware.HardwareStatus.Unknown);
        private readonly StateSubject<HardwareSettings> _hardwareSettings = new StateSubject<HardwareSettings>(Models.Hardware.HardwareSettings.Unknown);
        /// <summary>
        /// 0 while connected. The first Dispose sets it to 1 with Interlocked.Exchange, which is
        /// why it is an int and not a bool.
        /// </summary>
        private int _isDisconnected;
        /// <summary>
        /// Assigned in RegisterEventHandlers and released during Dispose.
        /// </summary>
        private IDisposable _deviceStatusSubscription;

        #region Events

        public event EventHandler ButtonPressed;

        public event EventHandler<HardwareErrorEventArgs> ErrorReceived;

        public event EventHandler Disconnected;

        public event EventHandler CalibrationRequested;

        public event EventHandler<FirmwareUpdateProceededEventArgs> FirmwareUpdateProceeded;

        #endregion

        #region Construction

        /// <summary>
        /// Every dependency is null-checked before anything is stored, so a missing argument throws
        /// before any device event is wired. Event registration comes last, after all fields the
        /// handlers use are set.
        /// </summary>
        public HardwareHandler(IDeviceAsync device, IErrorHandlerFactory errorHandlerFactory, IExceptionCreator exceptionCreator,
            IHalToAppConverter halToAppConverter, IHardwareSpecificsHandlerFactory hardwareSpecificsHandlerFactory, ILoggingService loggingService) {
            Preconditions.ThrowIfNull(device, nameof(device));
            Preconditions.ThrowIfNull(errorHandlerFactory, nameof(errorHandlerFactory));
            Preconditions.ThrowIfNull(exceptionCreator, nameof(exceptionCreator));
            Preconditions.ThrowIfNull(halToAppConverter, nameof(halToAppConverter));
            Preconditions.ThrowIfNull(hardwareSpecificsHandlerFactory, nameof(hardwareSpecificsHandlerFactory));
            Preconditions.ThrowIfNull(loggingService, nameof(loggingService));

            _device = device;
            _exceptionCreator = exceptionCreator;
            _halToAppConverter = halToAppConverter;
            _loggingService = loggingService;

            _calibrationErrorHandler = errorHandlerFactory.Create();
            _firmwareUpdateErrorHandler = errorHandlerFactory.Create();
            _genericErrorHandler = errorHandlerFactory.Create();
            _initializationErrorHandler = errorHandlerFactory.Create();
            _measurementErrorHandler = errorHandlerFactory.Create();

            _hardwareSpecificsHandler = hardwareSpecificsHandlerFactory.Create(device);

            RegisterEventHandlers();
        }

        /// <summary>
        /// The firmware progress event exists only on devices implementing IFirmwareUpdateAsync, so
        /// it is attached only after that type check.
        /// </summary>
        private void RegisterEventHandlers() {
            _device.ButtonPressed += Device_ButtonPressed;
            _device.GenericError += Device_GenericError;
            _device.DeviceDisconnected += Device_DeviceDisconnected;
            _device.CalibrationRequested += Device_CalibrationRequested;

            _deviceStatusSubscription = _device.DeviceStatusSubject.Subscribe(PublishHardwareStatus);

            if (_device is IFirmwareUpdateAsync updatableDevice) {
                updatableDevice.FirmWareUpdateProgress += UpdatableDevice_FirmWareUpdateProgress;
            }
        }

        /// <summary>
        /// Mirrors RegisterEventHandlers exactly, including the type check, so every handler added
        /// there is removed here.
        /// </summary>
        private void DeregisterEventHandlers() {
            _device.ButtonPressed -= Device_ButtonPressed;
            _device.GenericError -= Device_GenericError;
            _device.DeviceDisconnected -= Device_DeviceDisconnected;
            _device.CalibrationRequested -= Device_CalibrationRequested;

            _deviceStatusSubscription.Dispose();

            if (_device is IFirmwareUpdateAsync updatableDevice) {
                updatableDevice.FirmWareUpdateProgress -= UpdatableDevice_FirmWareUpdateProgress;
            }
        }

        private void Device_ButtonPressed(object sender, ButtonEventArgs e) {
            _loggingService.LogDebug("HAL event triggered", LogUtils.HardwareAdapterProperties, nameof(Device_ButtonPressed));
            ButtonPressed?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>
        /// The raw error code is translated by the generic error handler into the app's hardware
        /// error before ErrorReceived is raised. Null arguments throw.
        /// </summary>
        private void Device_GenericError(object sender, GenericErrorEventArgs e) {
            Preconditions.ThrowIfNull(e, nameof(e));
            _loggingService.LogDebug("HAL event triggered", LogUtils.HardwareAdapterProperties, nameof(Device_GenericError));
            HardwareErrorEventArgs eventArgs = new HardwareErrorEventArgs(_genericErrorHandler.ExtractHardwareError(e.ErrorCode));
            ErrorReceived?.Invoke(this, eventArgs);
        }

        /// <summary>
        /// Does not raise Disconnected itself. It goes through Dispose, which raises it at most
        /// once and tears the adapter down.
        /// </summary>
        private void Device_DeviceDisconnected(object sender, EventArgs e) {
            _loggingService.LogDebug("HAL event triggered", LogUtils.HardwareAdapterProperties, nameof(Device_DeviceDisconnected));
            Dispose();
        }

        private void Device_CalibrationRequested(object sender, EventArgs e) {
            _loggingService.LogDebug("HAL event triggered", LogUtils.HardwareAdapterProperties, nameof(Device_CalibrationRequested));
            CalibrationRequested?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>
        /// Each published DeviceStatus is converted and stored, so observers of HardwareStatus
        /// always see the latest converted value.
        /// </summary>
        private void PublishHardwareStatus(DeviceStatus deviceStatus) {
            Preconditions.ThrowIfNull(deviceStatus, nameof(deviceStatus));
            _loggingService.LogDebug("HAL event triggered", LogUtils.HardwareAdapterProperties, nameof(PublishHardwareStatus));
            HardwareStatus hardwareStatus = _halToAppConverter.ConvertToHardwareStatus(deviceStatus);
            _hardwareStatus.SetValue(hardwareStatus);
        }

        /// <summary>
        /// The package counts are copied as they are. For example, 30 transferred of 120 total
        /// becomes a FirmwareUpdateProgress of 30/120.
        /// </summary>
        private void UpdatableDevice_FirmWareUpdateProgress(object sender, FirmWareUpdateProgessEventArgs e) {
            Preconditions.ThrowIfNull(e, nameof(e));
            _loggingService.LogDebug("HAL event triggered", LogUtils.HardwareAdapterProperties, nameof(UpdatableDevice_FirmWareUpdateProgress));
            var eventArgs = new FirmwareUpdateProceededEventArgs(new FirmwareUpdateProgress(e.PackagesTransfered, e.TotalPackages));
            FirmwareUpdateProceeded?.Invoke(this, eventArgs);
        }

        #endregion

        #region Methods

        #region Hardware Specific

        /// <summary>
        /// Converted anew on every read from the device's current DeviceInfo. It is not cached.
        /// </summary>
        public HardwareInfo HardwareInfo => _halToAppConverter.ConvertToHardwareInfo(_device.DeviceInfo);

        /// <summary>
        /// Firmware-update support follows from the device type. Integration-time adjustability
        /// comes from the device-specific handler.
        /// </summary>
        public HardwareCapabilities HardwareCapabilities => new HardwareCapabilities(_device is IFirmwareUpdateAsync, _hardwareSpecificsHandler.IsIntegrationTimeAdjustable);

        public IObservableState<HardwareStatus> HardwareStatus => _hardwareStatus.AsObservableState();

        public IObservableState<HardwareSettings> HardwareSettings => _hardwareSettings.AsObservableState();

        /// <summary>
        /// Throws only when the response has both Success and UpdateRequired false. For example,
        /// Success=false with UpdateRequired=true continues, so the caller receives a result that
        /// can lead to a firmware update. After that, the initialization error handler is reset and
        /// the device-specific settings are initialized and published before the response is
        /// converted.
        /// </summary>
        public async Task<InitializationResult> InitializeDevice() {
            DeviceInitializationResponse initializationResult = await InitializeDeviceAsync();
            if (!initializationResult.Success && !initializationResult.UpdateRequired) {
                throw new HalAdapterException(HardwareAdapterErrorIdentifier.DeviceSpecificSettingsUnknown);
            }
            _initializationErrorHandler.ResetHandler();
            _hardwareSettings.SetValue(_hardwareSpecificsHandler.Init());
            return _halToAppConverter.ConvertToInitializationResult(initializationResult);
        }

        /// <summary>
        /// Any exception from the device call is wrapped with the initialization error handler and
        /// InitializationFailed.
        /// </summary>
        private async Task<DeviceInitializationResponse> InitializeDeviceAsync() {
            try {
                _loggingService.LogDebug("HAL method invoked", LogUtils.HardwareAdapterProperties, nameof(InitializeDeviceAsync));
                DeviceInitializationResponse deviceInitResponse = await _device.InitializeDeviceAsync();
                _loggingService.LogDebug("HAL method returned", LogUtils.HardwareAdapterProperties, nameof(InitializeDeviceAsync));
                return deviceInitResponse;
            }
            catch (Exception exception) {
                throw _exceptionCreator.Create(exception, _initializationErrorHandler, HardwareAdapterErrorIdentifier.InitializationFailed);
            }
        }

        /// <summary>
        /// The settings returned by the device-specific handler replace the published settings. If
        /// the request throws, the previously published settings stay.
        /// </summary>
        public async Task RequestSettingsChange(HardwareSettingsChangeRequest changeRequest) {
            Preconditions.ThrowIfNull(changeRequest, nameof(changeRequest));
            _hardwareSettings.SetValue(await _hardwareSpecificsHandler.RequestSettingsChange(changeRequest));
        }

        #endregion

        #region FirmwareUpdate

        /// <summary>
        /// The checks run in order: a null or empty array, then missing update support
        /// (FirmwareUpdateNotSupported), then a false result from the device
        /// (FirmwareUpdateUnsuccessful). Exceptions thrown by the device surface separately as
        /// FirmwareUpdateFailed from the private overload.
        /// </summary>
        public async Task UpdateFirmwareAsync(byte[] firmware) {
            Preconditions.ThrowIfArrayIsNullOrEmpty(firmware, nameof(firmware));

            if (!(_device is IFirmwareUpdateAsync updatableDevice)) {
                throw new HalAdapterException(HardwareAdapterErrorIdentifier.FirmwareUpdateNotSupported);
            }

            if(!await UpdateFirmwareAsync(updatableDevice, firmware)){
                throw new HalAdapterException(HardwareAdapterErrorIdentifier.FirmwareUpdateUnsuccessful); 
            }

            // Reached only when the device reported success, so the handler is reset after a
            // completed update only.
            _firmwareUpdateErrorHandler.ResetHandler();
        }

        /// <summary>
        /// Returns the device's own success flag. Only thrown exceptions are wrapped here, and the
        /// public overload interprets the flag.
        /// </summary>
        private async Task<bool> UpdateFirmwareAsync(IFirmwareUpdateAsync updatableDevice, byte[] firmware) {
            try {
                _loggingService.LogDebug("HAL method invoked", LogUtils.HardwareAdapterProperties, nameof(UpdateFirmwareAsync));
                var result = await updatableDevice.UpdateFirmwareAsync(firmware);
                _loggingService.LogDebug("HAL method returned", LogUtils.HardwareAdapterProperties, nameof(UpdateFirmwareAsync));
                return result;
            }
            catch (Exception exception) {
                throw _exceptionCreator.Create(exception, _firmwareUpdateErrorHandler, HardwareAdapterErrorIdentifier.FirmwareUpdateFailed);
            }
        }

        #endregion

        #region Calibration

        /// <summary>
        /// Synchronous. The calibration handler is reset once the device returns. Because
        /// conversion also sits inside the try, a converter failure is wrapped as
        /// CalibrationProcessFailed too.
        /// </summary>
        public CalibrationProcess GetCalibrationProcess() {
            try {
                _loggingService.LogDebug("HAL method invoked", LogUtils.HardwareAdapterProperties, nameof(GetCalibrationProcess));
                var result = _device.GetCalibrationProcess();
                _loggingService.LogDebug("HAL method returned", LogUtils.HardwareAdapterProperties, nameof(GetCalibrationProcess));
                _calibrationErrorHandler.ResetHandler();
                return _halToAppConverter.ConvertToCalibrationProcess(result);
            }
            catch (Exception exception) {
                throw _exceptionCreator.Create(exception, _calibrationErrorHandler, HardwareAdapterErrorIdentifier.CalibrationProcessFailed);
            }
        }

        /// <summary>
        /// A step that fails without throwing reports its error in the response. That error code is
        /// turned into a HardwareException through the calibration error handler. Exceptions thrown
        /// by the device are wrapped in ProceedCalibrationStepAsync as CalibrationStepFailed. The
        /// handler is reset only after a successful step.
        /// </summary>
        public async Task<CalibrationStepResult> PerformCalibrationStep(int calibrationStepId) {
            CalibrationStepResponse calibrationStepResponse = await ProceedCalibrationStepAsync(calibrationStepId);
            if (!calibrationStepResponse.StepSuccess) {
                throw new HardwareException(_calibrationErrorHandler.ExtractHardwareError(calibrationStepResponse.CalibrationError));
            }
            _calibrationErrorHandler.ResetHandler();
            return _halToAppConverter.ConvertToCalibrationStepResult(calibrationStepResponse);
        }

        private async Task<CalibrationStepResponse> ProceedCalibrationStepAsync(int calibrationStepId) {
            try {
                _loggingService.LogDebug("HAL method invoked", LogUtils.HardwareAdapterProperties, nameof(ProceedCalibrationStepAsync));
                //Task must be explicit started, because ProceedCalibrationStepAsync isn't running async in HardwareManager...
                var result = await Task.Run(async () => {
                    return await _device.ProceedCalibrationStepAsync(calibrationStepId);
                });
                _loggingService.LogDebug("HAL method returned", LogUtils.HardwareAdapterProperties, nameof(ProceedCalibrationStepAsync));
                return result;
            }
            catch (Exception exception) {
                // Exceptions from inside the Task.Run delegate surface at the await and are
                // wrapped here with the calibration handler.
                throw _exceptionCreator.Create(exception, _calibrationErrorHandler, HardwareAdapterErrorIdentifier.CalibrationStepFailed);
            }
        }
        #endregion

        #region Measurement

        /// <summary>
        /// The result of InitializeMeasurementAsync is converted inside the try. Device and
        /// converter failures are both wrapped with the measurement handler and MeasurementFailed.
        /// </summary>
        public async Task<MeasurementResult> PerformMeasurement() {
            try {
                _loggingService.LogDebug("HAL method invoked", LogUtils.HardwareAdapterProperties, nameof(PerformMeasurement));
                HalMeasurement result = await _device.InitializeMeasurementAsync();
                _loggingService.LogDebug("HAL method returned", LogUtils.HardwareAdapterProperties, nameof(PerformMeasurement));
                return _halToAppConverter.ConvertToMeasurementResult(result);
            }
            catch (Exception exception) {
                throw _exceptionCreator.Create(exception, _measurementErrorHandler, HardwareAdapterErrorIdentifier.MeasurementFailed);
            }
        }

        #endregion

        #region IDisposable

        /// <summary>
        /// Interlocked.Exchange returns the previous value. Only the first caller sees 0 and
        /// continues. Later calls see 1 and return, including a disconnect event that arrives
        /// during teardown. Disconnected is raised first, before the handlers are removed and the
        /// device is disposed.
        /// </summary>
        public void Dispose() {
            if (Interlocked.Exchange(ref _isDisconnected, 1) != 0) {
                return;
            }
            Disconnected?.Invoke(this, EventArgs.Empty);
            DeregisterEventHandlers();
            _device.Dispose();
            _deviceStatusSubscription.Dispose();
        }

        #endregion

        #endregion
    }
}
