using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using NIRS_brineLix_Framework.Models.Devices;
using NIRS_brineLix_Framework.Models.Measurements.MeasurementDataTypes;
using NIRS_brineLix_Framework.Services.Info;
using NIRS_brineLix_Framework.Services.Measurement;
using NIRS_brinelix_HAL.Base;
using NIRS_brinelix_HAL.Base.Events;
using NIRS_brinelix_HAL.Base.Models;
using NIRS_brinelix_HAL.Base.Models.Errors;
using NIRS_brinelix_HAL.Devices;
using Spectrometer;
using Xunit;

namespace NIRSbrineLix.Tests.Hal
{
    public class TriNirsD01Tests
    {
        private readonly SimulatedTriNirsD01 _simulator = new SimulatedTriNirsD01(new SpectrometerSettings());
        private SimulatorConnection _connection;

        private async Task<DevTriNirsD01> ConnectedDevice()
        {
            var device = new DevTriNirsD01();
            Assert.True(device.Connect(_connection = new SimulatorConnection(_simulator, ConnectionType.CDC, "COM7")));
            Assert.True((await device.InitializeDeviceAsync()).Success);
            return device;
        }

        [Fact]
        public async Task ManagerFindsIdentifiesAndInitializesTheDeviceOverCdc()
        {
            IDisposable manager = new SimulatorManager(new SimulatorFactory(_simulator, ConnectionType.CDC, "COM7"));
            using (manager)
            {
                var sdManager = (SimulatorManager)manager;
                var completed = new TaskCompletionSource<List<DeviceInfo>>();
                sdManager.DeviceListCompleted += (s, e) => completed.TrySetResult(e.DeviceConnectionInfoList);
                sdManager.GetDeviceList(ConnectionType.CDC);
                var found = Assert.Single(await completed.Task.WaitAsync(TimeSpan.FromSeconds(20)));
                Assert.Equal(_simulator.Settings.DeviceId, found.DeviceId);
                Assert.Equal(DeviceTypes.triNIRSD01, found.DeviceType);

                var device = Assert.IsType<DevTriNirsD01>(sdManager.GetDevice(ConnectionType.CDC, "COM7"));
                var response = await ((IDeviceAsync)device).InitializeDeviceAsync();
                Assert.True(response.Success);
                Assert.Equal(_simulator.FirmwareVersion, device.DeviceInfo.FirmwareVersion);
            }
        }

        [Fact]
        public async Task BleConnectionReachesTheBluetoothBranchAndInitializes()
        {
            const string address = "0f8e3c52-5d7a-4c1b-9a35-7e1f2b6d4c90";
            IDisposable manager = new SimulatorManager(new SimulatorFactory(_simulator, ConnectionType.BLE, address));
            using (manager)
            {
                var device = Assert.IsType<DevTriNirsD01>(((SimulatorManager)manager).GetDevice(ConnectionType.BLE, address));
                Assert.True((await device.InitializeDeviceAsync()).Success);
                Assert.Equal(ConnectionType.BLE, device.DeviceInfo.ConnectionType);
            }
        }

        [Fact]
        public async Task CalibratesInThreeStepsThenMeasuresAFrame007CanDecrypt()
        {
            using var device = await ConnectedDevice();
            var process = device.GetCalibrationProcess();
            Assert.Equal(3, process.TotalSteps);
            CalibrationStepResponse response = null;
            foreach (var step in process.CalibrationsSteps)
            {
                response = await ((ICalibrationAsync)device).ProceedCalibrationStepAsync(step.CalibrationInstructionId);
                Assert.True(response.StepSuccess);
            }
            Assert.True(response.CalibrationSuccessfullyFinished);
            Assert.Equal(4, response.CalibrationData.CalibrationMeasurementList.Count);
            Assert.True(_simulator.IsCalibrated);

            var measurement = await device.InitializeMeasurementAsync();
            Assert.True(measurement.Encrypted);
            var auxiliaries = new MeasurementAdapterAuxiliaries(new SerialKeys(_simulator.Settings.Serial));
            var decrypted = await auxiliaries.DecryptByteArray(Convert.FromBase64String(measurement.EncodedData), measurement.DeviceId);
            var data = auxiliaries.ConvertDecryptedByteArray<MeasurementDataBrinelix2Opc>(decrypted);
            Assert.Equal(_simulator.Settings.DeviceId, data.DeviceId);
            Assert.Equal(256, data.Amplitudes.Count);

            // Status bit 10 (battery empty) stops the next measurement.
            _simulator.BatteryLevel = 2;
            var error = await Assert.ThrowsAsync<BatteryEmptyErrorException>(() => device.InitializeMeasurementAsync());
            Assert.Equal(HalError.HalErrorCode.HAL3020_DeviceBatteryEmpty, error.Code);

            // A step whose commands can't reach the device fails with the communication error.
            _connection.Disconnect();
            response = await ((ICalibrationAsync)device).ProceedCalibrationStepAsync(process.CalibrationsSteps.Peek().CalibrationInstructionId);
            Assert.False(response.StepSuccess);
            Assert.Equal(HalError.HalErrorCode.HAL4000_CommunicationGenericError, response.CalibrationError.ErrorId);
        }

        [Fact]
        public async Task UpdatesFirmwareAndReconnectsWithTheNewVersion()
        {
            using var device = await ConnectedDevice();
            var progress = new List<int>();
            device.FirmWareUpdateProgress += (s, e) => progress.Add(e.PackagesTransfered);
            var image = Uf2Image("app 1.8.0 build", 2);

            Assert.True(await ((IFirmwareUpdateAsync)device).UpdateFirmwareAsync(image));
            Assert.Equal(new[] { 0, 1, 2 }, progress);
            Assert.Equal("1.8.0", _simulator.FirmwareVersion);
        }

        internal static byte[] Uf2Image(string text, int blocks)
        {
            var image = new byte[512 * blocks];
            for (var i = 0; i < blocks; i++)
            {
                var o = i * 512;
                BitConverter.GetBytes(0x0A324655u).CopyTo(image, o);
                BitConverter.GetBytes(0x9E5D5157u).CopyTo(image, o + 4);
                BitConverter.GetBytes(256u).CopyTo(image, o + 16);
                BitConverter.GetBytes((uint)i).CopyTo(image, o + 20);
                BitConverter.GetBytes((uint)blocks).CopyTo(image, o + 24);
                Encoding.ASCII.GetBytes(text).CopyTo(image, o + 32);
                BitConverter.GetBytes(0x0AB16F30u).CopyTo(image, o + 508);
            }
            return image;
        }

        private class SerialKeys : IDeviceInfoService
        {
            private readonly string _serial;
            public SerialKeys(string serial) => _serial = serial;
            public Task<DeviceDecryptionInformation> GetDecryptionInformationOfDevice(string deviceId) => Task.FromResult(new DeviceDecryptionInformation { Key = _serial });
            public Task<string> GetSchemaOfDevice(string deviceId) => throw new NotImplementedException();
            public Task<DeviceSetup> GetDeviceSetup(string deviceId) => throw new NotImplementedException();
        }
    }
}
