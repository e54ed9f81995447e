/*
 * Builds ConnectionManager instances from dependencies it receives once and keeps. Each Get call
 * asks the SD manager factory for a new ISDManager, passing the stored HAL logger, and hands it
 * with the other dependencies to a new ConnectionManager. Every manager therefore owns its own SD
 * manager, and disposing the manager disposes that SD manager too. The HAL ILogger is kept only
 * for creating SD managers, while the app logging service goes to the manager.
 */
using NIRS_brineLix_App.Adapter.HAL.Conversion;
using NIRS_brineLix_App.Adapter.HAL.Error;
using NIRS_brineLix_App.Adapter.HAL.Hardware;
using NIRS_brineLix_App.Factories.Hardware;
using NIRS_brineLix_App.Models.Hardware;
using NIRS_brineLix_App.Services.Logging;
using NIRS_brinelix_HAL.Base;
using NIRS_brinelix_HAL.Base.Logging;

namespace NIRS_brineLix_App.Adapter.HAL.Connection
{
    internal class ConnectionManagerFactory : IConnectionManagerFactory
    {
        private readonly IAppToHalConverter _appToHalConverter;
        private readonly IErrorHandlerFactory _errorHandlerFactory;
        private readonly IExceptionCreator _exceptionCreator;
        private readonly IHalToAppConverter _halToAppConverter;
        private readonly IHardwareSpecificsHandlerFactory _hardwareSpecificsHandlerFactory;
        /// <summary>
        /// This HAL-side logger is passed to the SD manager factory and is not used otherwise.
        /// </summary>
        private readonly ILogger _logger;
        private readonly ILoggingService _loggingService;
        private readonly ISDManagerFactory _sdManagerFactory;

        public ConnectionManagerFactory(
            IAppToHalConverter appToHalConverter,
            IErrorHandlerFactory errorHandlerFactory,
            IExceptionCreator exceptionCreator,
            IHalToAppConverter halToAppConverter,
            IHardwareSpecificsHandlerFactory hardwareSpecificsHandlerFactory,
            ILogger logger,
            ILoggingService loggingService,
            ISDManagerFactory sdManagerFactory)
        {
            // Null dependencies fail here at construction rather than later, when Get builds a
            // manager.
            Preconditions.ThrowIfNull(appToHalConverter, nameof(appToHalConverter));
            Preconditions.ThrowIfNull(errorHandlerFactory, nameof(errorHandlerFactory));
            Preconditions.ThrowIfNull(exceptionCreator, nameof(exceptionCreator));
            Preconditions.ThrowIfNull(halToAppConverter, nameof(halToAppConverter));
            Preconditions.ThrowIfNull(hardwareSpecificsHandlerFactory, nameof(hardwareSpecificsHandlerFactory));
            Preconditions.ThrowIfNull(logger, nameof(logger));
            Preconditions.ThrowIfNull(loggingService, nameof(loggingService));
            Preconditions.ThrowIfNull(sdManagerFactory, nameof(sdManagerFactory));

            _appToHalConverter = appToHalConverter;
            _errorHandlerFactory = errorHandlerFactory;
            _exceptionCreator = exceptionCreator;
            _halToAppConverter = halToAppConverter;
            _hardwareSpecificsHandlerFactory = hardwareSpecificsHandlerFactory;
            _logger = logger;
            _loggingService = loggingService;
            _sdManagerFactory = sdManagerFactory;
        }

        public IConnectionManager Get()
        {
            // Nothing is cached: two calls give two managers, each subscribed to the events of its
            // own SD manager.
            return new ConnectionManager(
                _appToHalConverter,
                _errorHandlerFactory,
                _exceptionCreator,
                _halToAppConverter,
                _hardwareSpecificsHandlerFactory,
                _loggingService,
                _sdManagerFactory.Get(_logger));
        }
    }
}
