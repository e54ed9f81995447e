/*
 * Registers this adapter's services, and the framework services they rely on, with the container,
 * each through RegisterSingleton.
 */
using NIRS_brineLix_App.Adapter.Framework.Implementations;
using NIRS_brineLix_App.IoC;
using NIRS_brineLix_App.Services.DataEvaluation;
using NIRS_brineLix_Framework.Services.CalibrationSanity;
using NIRS_brineLix_Framework.Services.Info;
using NIRS_brineLix_Framework.Services.Logging;
using NIRS_brineLix_Framework.Services.Measurement;
using NIRS_brineLix_Framework.Services.OPC;
using NIRS_brineLix_Framework.Services.RawMeasurementStorage;

namespace NIRS_brineLix_App.Adapter.Framework.IoC
{
    public class Dependencies : IDependencies
    {
        public void RegisterTo(ContainerBuilder builder)
        {
            builder.RegisterSingleton<DataEvaluationService, IDataEvaluationService>();

            // These three classes implement framework interfaces using app services, giving
            // framework code device info, logging and storage through the app.
            builder
                .RegisterSingleton<DeviceInfoService, IDeviceInfoService>()
                .RegisterSingleton<LogService, ILogService>()
                .RegisterSingleton<RawMeasurementStorageService, IRawMeasurementStorageService>();
                
            // DataEvaluationService takes IMeasurementAdapterFactory in its constructor, so the
            // factory and its helpers must be registered here as well.
            builder
                .RegisterSingleton<CalibrationSanityService, ICalibrationSanityService>()
                .RegisterSingleton<MeasurementAdapterFactory, IMeasurementAdapterFactory>()
                .RegisterSingleton<MeasurementAdapterAuxiliaries, IMeasurementAdapterAuxiliaries>()
                .RegisterSingleton<OpcService, IOpcService>();

            // Each Value in MeasurementAdapterFactory.KnownDeviceSchemata is registered too, so
            // adding an entry there adds its registration without any change here.
            foreach (var kvp in MeasurementAdapterFactory.KnownDeviceSchemata)
            {
                builder.RegisterSingleton(kvp.Value);
            }
        }
    }
}
