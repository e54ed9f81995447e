// Stands in for the app's backend: decodes measurements and checks calibrations with the project's NIRS_brineLix_Framework code.
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Logging;
using Newtonsoft.Json.Linq;
using NIRS_brineLix_Framework.Models.Calibration;
using NIRS_brineLix_Framework.Models.Devices;
using NIRS_brineLix_Framework.Models.Measurements;
using NIRS_brineLix_Framework.Services.CalibrationSanity;
using NIRS_brineLix_Framework.Services.Info;
using NIRS_brineLix_Framework.Services.Logging;
using NIRS_brineLix_Framework.Services.Measurement;
using NIRS_brineLix_Framework.Services.OPC;
using NIRS_brineLix_Framework.Services.RawMeasurementStorage;

namespace NIRSbrineLix.Backend
{
    public class Evaluation
    {
        private readonly IMeasurementAdapterFactory _factory;

        public Evaluation(IMeasurementAdapterFactory factory) => _factory = factory;

        public static void Register(IServiceCollection services)
        {
            services.AddSingleton<IDeviceInfoService, DeviceInfo>();
            services.AddSingleton<ILogService, Log>();
            services.AddSingleton<IRawMeasurementStorageService, BlobStorage>();
            services.AddSingleton<IMeasurementAdapterAuxiliaries, MeasurementAdapterAuxiliaries>();
            services.AddSingleton<ICalibrationSanityService, CalibrationSanityService>();
            services.AddSingleton<IOpcService, OpcService>();
            services.AddSingleton<IMeasurementAdapterFactory, MeasurementAdapterFactory>();
            foreach (var adapter in MeasurementAdapterFactory.KnownDeviceSchemata.Values)
            {
                services.AddTransient(adapter);
            }
            services.AddSingleton<Evaluation>();
            services.AddSingleton<Scoring>();
        }

        public async Task<List<Spectrum>> ComputeSpectra(MultiMeasurement measurement)
        {
            var adapter = await _factory.Create(measurement.DeviceId);
            return await adapter.ComputeSpectra(await adapter.GetRawMeasurementBundle(measurement));
        }

        /// <summary>The checks of the device's schema on the decoded calibration measurements; null where the schema has none.</summary>
        public async Task<CalibrationValidity> Validate(CalibrationData calibration)
        {
            var blob = calibration.PrepareForBlob();
            var deviceIds = blob.CalibrationDataList.Select(c => c.EncodedMeasurement.DeviceId).Distinct().ToList();
            if (deviceIds.Count != 1)
            {
                throw Http.BadRequest("InvalidDeviceId", "The calibration measurements must come from one device");
            }
            var adapter = await _factory.Create(deviceIds[0]);
            foreach (var item in blob.CalibrationDataList)
            {
                item.RawMeasurementList = (await adapter.GetRawMeasurementBundle(item.EncodedMeasurement.ToMultiMeasurement())).RawMeasurementList;
            }
            await adapter.ProcessCalibrationData(blob);
            return blob.Validity;
        }

        /// <summary>Schema, setup and serial of the devices in devices.json.</summary>
        private class DeviceInfo : IDeviceInfoService
        {
            private readonly Store _store;

            public DeviceInfo(Store store) => _store = store;

            public Task<string> GetSchemaOfDevice(string deviceId) => Task.FromResult((string)Devices.Get(_store, deviceId)["SchemaIdentity"]);

            public Task<DeviceSetup> GetDeviceSetup(string deviceId) => Task.FromResult(Http.As<DeviceSetup>(Devices.Get(_store, deviceId)["Setup"] ?? new JObject()));

            public Task<DeviceDecryptionInformation> GetDecryptionInformationOfDevice(string deviceId) =>
                Task.FromResult(new DeviceDecryptionInformation { Key = (string)Devices.Get(_store, deviceId)["Serial"] });
        }

        private class Log : ILogService
        {
            private readonly ILogger<Evaluation> _logger;

            public Log(ILogger<Evaluation> logger) => _logger = logger;

            public void TrackEvent(string message) => _logger.LogInformation(message);
        }

        /// <summary>The server's blob store, as files under blob/ in the data folder.</summary>
        private class BlobStorage : IRawMeasurementStorageService
        {
            private readonly Store _store;

            public BlobStorage(Store store) => _store = store;

            public Task<string> StoreObjectAsJsonOnBlob(object obj, string container, string path = null) =>
                Task.FromResult(_store.Update(Blob(container, path ?? System.Guid.NewGuid().ToString()), new JArray(), list =>
                {
                    ((JArray)list).Add(Http.ToJson(obj));
                    return path;
                }));

            public Task<string> StoreByteArrayAsByteArrayOnBlob(byte[] byteArray, string container, string path = null) =>
                StoreObjectAsJsonOnBlob(byteArray, container, path);

            public Task<string> FillMeasurementCache(object obj, string container, string path) => StoreObjectAsJsonOnBlob(obj, container, path);

            public Task<List<T>> ReadMeasurementCacheAsListOf<T>(string container, string path, int numberOfFiles) =>
                Task.FromResult(_store.List(Blob(container, path)).TakeLast(numberOfFiles).Select(Http.As<T>).ToList());

            public Task<OpcCalibration> GetOpcCalibrationFromBlob(int calibrationDataId) =>
                Task.FromResult(Directory.CreateDirectory(Path.Combine(_store.Folder, "blob", OpcService.OpcCalibrationContainerName)).GetFiles()
                    .SelectMany(f => _store.List(Blob(OpcService.OpcCalibrationContainerName, Path.GetFileNameWithoutExtension(f.Name))))
                    .Select(Http.As<OpcCalibration>).LastOrDefault(o => o.CalibrationId == calibrationDataId));

            private static string Blob(string container, string path) => $"blob/{container}/{path}.json";
        }
    }
}
