using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using MessagePack;
using NIRS_brineLix_App.Adapter.Framework.Extensions;
using NIRS_brineLix_Framework.Exceptions;
using NIRS_brineLix_Framework.Models.Devices;
using NIRS_brineLix_Framework.Models.Measurements;
using NIRS_brineLix_Framework.Models.Measurements.MeasurementDataTypes;
using NIRS_brineLix_Framework.Services.Info;
using NIRS_brineLix_Framework.Services.Measurement;
using Xunit;

namespace NIRSbrineLix.Tests.Framework
{
    public class MeasurementAdapterTests
    {
        private class DeviceInfo : IDeviceInfoService
        {
            public string Schema;
            public Task<string> GetSchemaOfDevice(string deviceId) => Task.FromResult(Schema);
            public Task<DeviceSetup> GetDeviceSetup(string deviceId) => Task.FromResult(new DeviceSetup());
            public Task<DeviceDecryptionInformation> GetDecryptionInformationOfDevice(string deviceId) =>
                Task.FromResult(new DeviceDecryptionInformation { Key = "0123456789ABCDEF01234567" });
        }

        private class Services : IServiceProvider
        {
            private readonly IMeasurementAdapterAuxiliaries _aux;
            public Services(IMeasurementAdapterAuxiliaries aux) => _aux = aux;
            public object GetService(Type type) => Activator.CreateInstance(type, _aux);
        }

        private static MeasurementAdapterFactory Factory(string schema, out MeasurementAdapterAuxiliaries aux)
        {
            var info = new DeviceInfo { Schema = schema };
            aux = new MeasurementAdapterAuxiliaries(info);
            return new MeasurementAdapterFactory(new Services(aux), info);
        }

        [Fact]
        public async Task MessagePackedMeasurementBecomesSpectraInWavenumbersAndAbsorbance()
        {
            var data = new MeasurementDataMessagePacked(DateTime.UtcNow,
                new ReadOnlyCollection<float>(new[] { 0.1f, 0.5f }), new ReadOnlyCollection<float>(new[] { 1000f, 2000f }));
            var bytes = MessagePackSerializer.Serialize(data, MeasurementDataMessagePacked.GetSerializerOptions());
            var measurement = new MultiMeasurement { DeviceId = "dev", EncodedDataList = new List<string> { Convert.ToBase64String(bytes) } };

            var adapter = await Factory("M01", out _).Create("dev");
            var spectra = await adapter.ComputeSpectra(await adapter.GetRawMeasurementBundle(measurement));

            var spectrum = Assert.Single(spectra);
            Assert.Equal(new[] { 10000f, 5000f }, spectrum.X);
            Assert.Equal(1f, spectrum.Y[0], 4);
            Assert.Equal((float)-Math.Log10(0.5), spectrum.Y[1], 4);
            Assert.Equal("Wavenumber [cm^-1]", spectrum.Xlabel);
            Assert.Equal("-log(R)", spectrum.Ylabel);
        }

        [Fact]
        public async Task UnknownSchemaUnencryptedDataAndBadChecksumAreRefusedWithTheirMessages()
        {
            var unknown = await Assert.ThrowsAsync<MeasurementDataInconsistentException>(() => Factory("X99", out _).Create("dev"));
            Assert.Equal("FRA9003_CannotFindMeasurementAdapter", unknown.ErrorIdentifier);

            var adapter = await Factory("T16", out var aux).Create("dev");
            var corrupt = await Assert.ThrowsAsync<MeasurementDataInconsistentException>(() => adapter.GetRawMeasurementBundle(new MultiMeasurement { Id = 7 }));
            var key = await aux.ConstructByteKey("dev");
            byte[] encrypted;
            using (var aes = System.Security.Cryptography.Aes.Create())
            {
                aes.Key = key;
                aes.IV = MeasurementAdapterAuxiliaries.IV;
                aes.Padding = System.Security.Cryptography.PaddingMode.Zeros;
                var plain = Enumerable.Range(1, 32).Select(i => (byte)i).ToArray();
                encrypted = aes.CreateEncryptor().TransformFinalBlock(plain, 0, plain.Length);
            }
            var crc = await Assert.ThrowsAsync<DecryptionFailedException>(() => aux.DecryptByteArray(encrypted, "dev"));
            Assert.Equal("FRA9019_DecryptionFailedForInconsistentChecksum", crc.ErrorIdentifier);

            // NIRS_brineLix_App.Adapter.Framework fills each message with the values the throw site passes.
            Assert.Equal("No measurement adapter available for X99", unknown.ConvertToDataEvaluationException().Error.ErrorMessage);
            Assert.Equal("Cannot interpret corrupt measurement data: \"7\"", corrupt.ConvertToDataEvaluationException().Error.ErrorMessage);
            Assert.StartsWith("Decryption failed. Inconsistent", crc.ConvertToDataEvaluationException().Error.ErrorMessage);
        }
    }
}
