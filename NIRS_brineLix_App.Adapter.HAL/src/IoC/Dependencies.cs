/*
 * Registers this adapter's converters, factories, error helpers, logger and info provider with the
 * app's container. Each is registered as a singleton behind its interface, so resolutions share
 * one instance.
 */
using NIRS_brineLix_App.Adapter.HAL.Conversion;
using NIRS_brineLix_App.Adapter.HAL.Hardware;
using NIRS_brineLix_App.Adapter.HAL.Connection;
using NIRS_brineLix_App.Adapter.HAL.Error;
using NIRS_brineLix_App.Adapter.HAL.Logging;
using NIRS_brineLix_App.Factories.Hardware;
using NIRS_brineLix_App.IoC;
using NIRS_brineLix_App.Models.HardwareAbstraction;
using NIRS_brineLix_App.Services.Hardware;
using NIRS_brinelix_HAL.Base.Logging;

namespace NIRS_brineLix_App.Adapter.HAL.IoC
{
    public class Dependencies : IDependencies
    {
        public void RegisterTo(ContainerBuilder builder)
        {
            // The calls chain because each registration returns the builder. The logger entry maps
            // the adapter's Logger onto the HAL's ILogger, so HAL log calls are routed into the
            // app's logging service through that class.
            builder.RegisterSingleton<AppToHalConverter, IAppToHalConverter>()
                .RegisterSingleton<ConnectionManagerFactory, IConnectionManagerFactory>()
                .RegisterSingleton<ConnectionTypeSupport, IConnectionTypeSupport>()
                .RegisterSingleton<ErrorHandlerFactory, IErrorHandlerFactory>()
                .RegisterSingleton<ExceptionCreator, IExceptionCreator>()
                .RegisterSingleton<HalToAppConverter, IHalToAppConverter>()
                .RegisterSingleton<HardwareAbstractionInfo, IHardwareAbstractionInfo>()
                .RegisterSingleton<HardwareSpecificsHandlerFactory, IHardwareSpecificsHandlerFactory>()
                .RegisterSingleton<Logging.Logger, ILogger>()
                .RegisterSingleton<SDManagerFactory, ISDManagerFactory>();
        }
    }
}
