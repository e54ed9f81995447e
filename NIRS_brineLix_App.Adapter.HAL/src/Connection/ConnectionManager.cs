/*
 * Adapts the HAL device manager (ISDManager) to the app's spectrometer connection interface. It
 * starts and stops device searches, connects to a chosen spectrometer, and re-raises HAL search
 * events as app events. HAL device info goes through the HAL-to-app converter into NirSpectrometer
 * objects, and app connection types go the other way through the app-to-HAL converter. Failures
 * are wrapped by the exception creator together with one of two error handlers: one shared by
 * search operations and HAL connection-error events, the other used for connecting. The manager
 * subscribes to the SD manager on construction and owns it, so Dispose detaches from it and
 * disposes it.
 */
using System;
using System.Linq;
using System.Threading.Tasks;

using NIRS_brineLix_App.Adapter.HAL.Conversion;
using NIRS_brineLix_App.Adapter.HAL.Error;
using NIRS_brineLix_App.Adapter.HAL.Hardware;
using NIRS_brineLix_App.Adapter.HAL.Logging;
using NIRS_brineLix_App.Events.Spectrometer;
using NIRS_brineLix_App.Models.Hardware;
using NIRS_brineLix_App.Models.Spectrometer;
using NIRS_brineLix_App.Services.Logging;
using NIRS_brinelix_HAL.Base;
using NIRS_brinelix_HAL.Devices;
using ConnectionType = NIRS_brineLix_App.Models.Hardware.ConnectionType;

namespace NIRS_brineLix_App.Adapter.HAL.Connection
{
    internal class ConnectionManager : IConnectionManager
    {
        private readonly IAppToHalConverter _appToHalConverter;
        private readonly IErrorHandlerFactory _errorHandlerFactory;
        private readonly IExceptionCreator _exceptionCreator;
        private readonly IHalToAppConverter _halToAppConverter;
        private readonly IHardwareSpecificsHandlerFactory _hardwareSpecificsHandlerFactory;
        private readonly ILoggingService _loggingService;
        private readonly ISDManager _sdManager;

        /// <summary>
        /// Both handlers are created once per manager and kept for its lifetime. The search handler
        /// serves start, stop and HAL connection-error events, while the connection handler serves
        /// only ConnectToSpectrometer.
        /// </summary>
        private readonly IErrorHandler _connectionErrorHandler;
        private readonly IErrorHandler _searchErrorHandler;

        public ConnectionManager(
            IAppToHalConverter appToHalConverter,
            IErrorHandlerFactory errorHandlerFactory,
            IExceptionCreator exceptionCreator,
            IHalToAppConverter halToAppConverter,
            IHardwareSpecificsHandlerFactory hardwareSpecificsHandlerFactory,
            ILoggingService loggingService,
            ISDManager sdManager)
        {
            Preconditions.ThrowIfNull(appToHalConverter, nameof(appToHalConverter));
            Preconditions.ThrowIfNull(errorHandlerFactory, nameof(errorHandlerFactory));
            Preconditions.ThrowIfNull(exceptionCreator, nameof(exceptionCreator));
            Preconditions.ThrowIfNull(halToAppConverter, nameof(halToAppConverter));
            Preconditions.ThrowIfNull(hardwareSpecificsHandlerFactory, nameof(hardwareSpecificsHandlerFactory));
            Preconditions.ThrowIfNull(loggingService, nameof(loggingService));
            Preconditions.ThrowIfNull(sdManager, nameof(sdManager));

            _appToHalConverter = appToHalConverter;
            _errorHandlerFactory = errorHandlerFactory;
            _exceptionCreator = exceptionCreator;
            _halToAppConverter = halToAppConverter;
            _hardwareSpecificsHandlerFactory = hardwareSpecificsHandlerFactory;
            _loggingService = loggingService;
            _sdManager = sdManager;

            _connectionErrorHandler = _errorHandlerFactory.Create();
            _searchErrorHandler = _errorHandlerFactory.Create();

            // Subscribing here forwards HAL events from construction on, before any search is
            // started.
            RegisterEventHandlers();
        }

        private void RegisterEventHandlers()
        {
            _sdManager.DeviceListUpdated += SdManager_DeviceListUpdated;
            _sdManager.DeviceListCompleted += SdManager_DeviceListCompleted;
            _sdManager.ConnectionError += SdManager_ConnectionError;
        }

        private void DeregisterEventHandlers()
        {
            _sdManager.DeviceListUpdated -= SdManager_DeviceListUpdated;
            _sdManager.DeviceListCompleted -= SdManager_DeviceListCompleted;
            _sdManager.ConnectionError -= SdManager_ConnectionError;
        }

        private void SdManager_DeviceListUpdated(object sender, NIRS_brinelix_HAL.Base.Events.DeviceInfoEventArgs e)
        {
            Preconditions.ThrowIfNull(e, nameof(e));

            _loggingService.LogDebug("HAL event triggered", LogUtils.HardwareAdapterProperties, nameof(SdManager_DeviceListUpdated));
            // Each found device is wrapped at once, so subscribers get one SpectrometerFound per
            // HAL update; with no subscribers the ?.Invoke does nothing.
            var eventArgs = new SpectrometerFoundEventArgs(new NirSpectrometer(
                _halToAppConverter.ConvertToHardwareInfo(e.DeviceConnectionInfo)));
            SpectrometerFound?.Invoke(this, eventArgs);
        }

        private void SdManager_DeviceListCompleted(object sender, NIRS_brinelix_HAL.Base.Events.DeviceInfoListEventArgs e)
        {
            Preconditions.ThrowIfNull(e, nameof(e));

            _loggingService.LogDebug("HAL event triggered", LogUtils.HardwareAdapterProperties, nameof(SdManager_DeviceListCompleted));
            // The HAL list is converted entry by entry into a new list, so an empty HAL list gives
            // subscribers an empty list rather than null.
            var eventArgs = new SpectrometerSearchFinishedEventArgs(
                e.DeviceConnectionInfoList.Select(deviceInfo => new NirSpectrometer(
                    _halToAppConverter.ConvertToHardwareInfo(deviceInfo))).ToList<Spectrometer>());

            SpectrometerSearchFinished?.Invoke(this, eventArgs);
        }

        private void SdManager_ConnectionError(object sender, NIRS_brinelix_HAL.Devices.ConnectionErrorEventArgs e)
        {
            Preconditions.ThrowIfNull(e, nameof(e));

            _loggingService.LogDebug("HAL event triggered", LogUtils.HardwareAdapterProperties, nameof(SdManager_ConnectionError));
            // HAL connection errors are reported as search failures, and the error code is turned
            // into an app error through the search handler, not the connection handler.
            var eventArgs = new SpectrometerSearchFailedEventArgs(_searchErrorHandler.ExtractHardwareError(e.ErrorCode));
            SpectrometerSearchFailed?.Invoke(this, eventArgs);
        }

        public event EventHandler<SpectrometerFoundEventArgs> SpectrometerFound;
        public event EventHandler<SpectrometerSearchFinishedEventArgs> SpectrometerSearchFinished;
        public event EventHandler<SpectrometerSearchFailedEventArgs> SpectrometerSearchFailed;

        /// <summary>
        /// The default None is converted like any other value. Any result of GetDeviceList is not
        /// used; found devices reach callers through the event handlers above.
        /// </summary>
        public void StartSpectrometerSearch(ConnectionType connectionType = ConnectionType.None)
        {
            try
            {
                
                var halConnectionType = _appToHalConverter.ConvertToConnectionType(connectionType);
                _loggingService.LogDebug("HAL method invoked", LogUtils.HardwareAdapterProperties, nameof(StartSpectrometerSearch));
                _sdManager.GetDeviceList(halConnectionType);
                _loggingService.LogDebug("HAL method returned", LogUtils.HardwareAdapterProperties, nameof(StartSpectrometerSearch));

                // The reset runs only after the HAL call has returned. If anything before it
                // throws, the handler goes to the exception creator without being reset, and the
                // created exception is thrown instead.
                _searchErrorHandler.ResetHandler();
            }
            catch (Exception exception)
            {
                throw _exceptionCreator.Create(exception, _searchErrorHandler, Models.Error.ErrorIdentifier.SearchStartNotPossible);
            }
        }

        public void StopSpectrometerSearch()
        {
            try
            {

                _loggingService.LogDebug("HAL method invoked", LogUtils.HardwareAdapterProperties, nameof(StopSpectrometerSearch));
                // Only BLE enumeration is asked to stop, whatever connection type the search was
                // started with.
                _sdManager.StopBleEnumerating();
                _loggingService.LogDebug("HAL method returned", LogUtils.HardwareAdapterProperties, nameof(StopSpectrometerSearch));

                _searchErrorHandler.ResetHandler();
            }
            catch (Exception exception)
            {
                throw _exceptionCreator.Create(exception, _searchErrorHandler, Models.Error.ErrorIdentifier.SearchStoppingNotPossible);
            }
        }

        public async Task<IHardwareHandler> ConnectToSpectrometer(Spectrometer spectrometer)
        {
            // This check sits before the try block, so a null spectrometer throws from the
            // precondition rather than being wrapped or turned into a null result.
            Preconditions.ThrowIfNull(spectrometer, nameof(spectrometer));

            try
            {
                ConnectionType connectionType = spectrometer.HardwareInfo.ConnectionType;
                var halConnectionType = _appToHalConverter.ConvertToConnectionType(connectionType);
                var spectrometerAddress = spectrometer.HardwareInfo.HardwareAddress;

                _loggingService.LogDebug("HAL method invoked", LogUtils.HardwareAdapterProperties, nameof(ConnectToSpectrometer));
                // GetDevice runs on the thread pool so the caller is not blocked. The as cast
                // yields null when the HAL returns null or a device that is not IDeviceAsync, and
                // the method then returns null instead of a handler.
                IDeviceAsync deviceAsync = await Task.Run(() => _sdManager.GetDevice(halConnectionType, spectrometerAddress)) as IDeviceAsync;

                _loggingService.LogDebug("HAL method returned", LogUtils.HardwareAdapterProperties, nameof(ConnectToSpectrometer));

                _connectionErrorHandler.ResetHandler();

                return deviceAsync == null ?
                    null
                    :
                    new HardwareHandler(deviceAsync, _errorHandlerFactory, _exceptionCreator, _halToAppConverter, _hardwareSpecificsHandlerFactory, _loggingService);

            }
            catch (NullReferenceException nullReferenceException)
            {
                // A NullReferenceException, for example from a spectrometer whose HardwareInfo is
                // null, is logged and turned into a null result instead of being thrown.
                _loggingService.LogError(nullReferenceException, LogUtils.HardwareAdapterProperties, nameof(ConnectToSpectrometer));
                return null;
            }
            catch (Exception exception)
            {
                // Every other failure is wrapped with the ConnectionNotPossible identifier and
                // thrown.
                throw _exceptionCreator.Create(exception, _connectionErrorHandler, Models.Error.ErrorIdentifier.ConnectionNotPossible);
            }
        }

        public void Dispose()
        {
            // Detaching first keeps events from reaching this manager while the SD manager is
            // being disposed.
            DeregisterEventHandlers();
            _sdManager.Dispose();
        }
    }
}
