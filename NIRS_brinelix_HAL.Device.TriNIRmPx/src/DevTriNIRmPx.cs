using System;
using System.Collections.Generic;
using System.Linq;
using System.Reactive.Subjects;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using NIRS_brinelix_HAL.Base;
using NIRS_brinelix_HAL.Base.Events;
using NIRS_brinelix_HAL.Base.Logging;
using NIRS_brinelix_HAL.Base.Models;
using NIRS_brinelix_HAL.Base.Models.Errors;
using NIRS_brinelix_HAL.Device.TriNIRmPx;

namespace NIRS_brinelix_HAL.Devices
{
    /// <summary>
    /// NIRmPx ("SYS-IR-R-M") device: text commands from <see cref="Command"/>, replies parsed by
    /// <see cref="DeviceResponseMessage"/>, open-port and reference scans kept in
    /// <see cref="MpxCalibration"/>, measurements encoded through <see cref="MpxMetadata"/>.
    /// </summary>
    public class DevTriNIRmPx : IDevice, IDeviceAsync
    {
        private const int ResponseTimeout = 5000;
        private readonly IConnection _connection;
        private readonly SemaphoreSlim _semaphore = new SemaphoreSlim(1, 1);
        private MpxCalibration _calibration;
        private DeviceStatusTriNIRmPx _deviceStatus = new DeviceStatusTriNIRmPx();
        private bool _disposed;

        public event EventHandler<DeviceInfoEventArgs> DeviceDisconnected;
        public event EventHandler<ButtonEventArgs> ButtonPressed;
        public event EventHandler<GenericErrorEventArgs> GenericError;
        public event EventHandler CalibrationRequested;

        public DeviceInfo DeviceInfo { get; private set; } = new DeviceInfo();
        public DeviceStatus DeviceStatus => _deviceStatus;
        public BehaviorSubject<DeviceStatus> DeviceStatusSubject { get; } = new BehaviorSubject<DeviceStatus>(new DeviceStatusTriNIRmPx());

        public DevTriNIRmPx(IConnection connection)
        {
            _connection = connection;
            _connection.PortDisconnected += OnPortDisconnected;
            _connection.Connect();
        }

        private void OnPortDisconnected(object sender, EventArgs e)
        {
            DeviceDisconnected?.Invoke(this, new DeviceInfoEventArgs(DeviceInfo));
        }

        private async Task<DeviceResponseMessage> SendAsync(string command)
        {
            // Same link framing as the triNIRS devices on this service: BLE packets carry a leading 0x01.
            var ble = _connection.GetConnectionType() == ConnectionType.BLE;
            var text = Encoding.ASCII.GetBytes(command + "\n");
            await ((IAsyncConnection)_connection).WriteAsync(ble ? new byte[] { 0x01 }.Concat(text).ToArray() : text);
            _connection.ReadTimeout = ResponseTimeout;
            var reply = await ((IAsyncConnection)_connection).ReadAsync(0);
            var response = new DeviceResponseMessage(Encoding.ASCII.GetString(reply, ble ? 1 : 0, reply.Length - (ble ? 1 : 0)).Trim());
            if (!command.StartsWith(response.Echo) || response.Echo == "")
            {
                throw new ResponseMismatchException("ResponseMismatchException", response.Echo, command);
            }
            return response;
        }

        public async Task<DeviceInitializationResponse> InitializeDeviceAsync()
        {
            await _semaphore.WaitAsync();
            try
            {
                var deviceId = (await SendAsync(Command.GetDeviceId)).AsString();
                var firmware = (await SendAsync(Command.GetVersion)).AsString();
                var wavelengths = (await SendAsync(Command.GetWavelengthCalibration)).AsFloatArray();
                _calibration = new MpxCalibration(wavelengths, deviceId, firmware);
                DeviceInfo = new DeviceInfo
                {
                    ConnectionType = _connection.GetConnectionType(),
                    DeviceAddress = _connection.DeviceAddress,
                    DeviceId = deviceId,
                    DeviceName = _connection.Name,
                    DeviceType = DeviceTypes.SYS_IR_R_M,
                    FirmwareVersion = firmware,
                    HasBattery = false,
                    HasReceivedSignalStrengthIndicator = _connection.GetConnectionType().HasSignalStrength(),
                };
                await UpdateStatusAsync();
                CalibrationRequested?.Invoke(this, EventArgs.Empty);
                return new DeviceInitializationResponse(!string.IsNullOrEmpty(deviceId) && !string.IsNullOrEmpty(firmware), false);
            }
            finally
            {
                _semaphore.Release();
            }
        }

        private async Task UpdateStatusAsync()
        {
            var status = new DeviceStatusTriNIRmPx
            {
                SensorTemperature = (await SendAsync(Command.GetTemperatureSensor)).AsFloat(),
                CalibrationIsSuccessful = _calibration?.IsMeasurementReady() ?? false,
                Timestamp = DateTimeOffset.UtcNow.ToUnixTimeSeconds(),
            };
            _deviceStatus = status;
            DeviceStatusSubject.OnNext(status);
        }

        private async Task<(System.Collections.ObjectModel.ReadOnlyCollection<float>, float)> MeasureAsync()
        {
            var amplitudes = (await SendAsync(Command.DoDFTMeasurement_nc)).AsReadOnlyCollection_float();
            var temperature = (await SendAsync(Command.GetTemperatureSensor)).AsFloat();
            return (amplitudes, temperature);
        }

        public CalibrationProcess GetCalibrationProcess()
        {
            return new CalibrationProcess("CalibrationTriNIRmPx", new List<CalibrationStep>
            {
                new CalibrationStep(CalibrationStep.CalibrationInstructionIds.I1000_Reflection_Background_Default),
                new CalibrationStep(CalibrationStep.CalibrationInstructionIds.I1100_Reflectance_Reference_Default),
            });
        }

        public Task<CalibrationStepResponse> ProceedCalibrationStepAsync(int calibrationStep)
        {
            return ProceedCalibrationStepAsync((CalibrationStep.CalibrationInstructionIds)calibrationStep);
        }

        public async Task<CalibrationStepResponse> ProceedCalibrationStepAsync(CalibrationStep.CalibrationInstructionIds calibrationStep)
        {
            if (_calibration == null)
            {
                return new CalibrationStepResponse(false, false, null, new HalError(HalError.HalErrorCode.HAL3010_DeviceNotCorrectlyInitialized, ErrorHandlingInstructions.ShowErrorCloseConnectionReconnectRestart));
            }
            await _semaphore.WaitAsync();
            try
            {
                var scan = await MeasureAsync();
                switch (calibrationStep)
                {
                    case CalibrationStep.CalibrationInstructionIds.I1000_Reflection_Background_Default:
                        _calibration.SetCalMeasurement(scan, CalibrationMeasurementType.OpenPortMeasurement);
                        return new CalibrationStepResponse(true, false, null, null);
                    case CalibrationStep.CalibrationInstructionIds.I1100_Reflectance_Reference_Default:
                        var success = _calibration.SetCalMeasurement(scan, CalibrationMeasurementType.ReferencTargetMeasurement1);
                        var health = new CalibrationHealthStatus(success, null);
                        var data = new CalibrationData(new List<CalibrationMeasurement>(), health, DateTimeOffset.UtcNow.ToUnixTimeSeconds());
                        await UpdateStatusAsync();
                        return new CalibrationStepResponse(true, true, data,
                            success ? null : new HalError(HalError.HalErrorCode.HAL2021_UnexpectedRatio, ErrorHandlingInstructions.Recalibrate));
                    default:
                        return new CalibrationStepResponse(false, false, null, new HalError(HalError.HalErrorCode.HAL2091_CalibrationStepWrong, ErrorHandlingInstructions.CancelActionAndShowMessage));
                }
            }
            catch (TimeoutException)
            {
                return new CalibrationStepResponse(false, false, null, new HalError(HalError.HalErrorCode.HAL0010_Timeout, ErrorHandlingInstructions.Retry));
            }
            finally
            {
                _semaphore.Release();
            }
        }

        public async Task<Measurement> InitializeMeasurementAsync()
        {
            if (_calibration == null || !_calibration.IsMeasurementReady())
            {
                throw new HalException("Measurement not possible. Calibration needed!", HalError.HalErrorCode.HAL1010_DeviceNotReadyUncalibrated, ErrorHandlingInstructions.Recalibrate);
            }
            await _semaphore.WaitAsync();
            try
            {
                var (amplitudes, temperature) = await MeasureAsync();
                var spectrum = MpxMetadata.CreateSpectrum(amplitudes, _calibration, temperature, _deviceStatus.ReceivedSignalStrengthIndicator);
                return new Measurement(DateTimeOffset.UtcNow.ToUnixTimeSeconds(), false, spectrum.Encode(), DeviceInfo.DeviceId);
            }
            finally
            {
                _semaphore.Release();
            }
        }

        public bool InitializeDevice()
        {
            try
            {
                return Task.Run(InitializeDeviceAsync).GetAwaiter().GetResult().Success;
            }
            catch (Exception e)
            {
                Logger.Instance.LogError(e);
                return false;
            }
        }

        public void InitializeMeasurement()
        {
            Task.Run(InitializeMeasurementAsync).GetAwaiter().GetResult();
        }

        public void ProceedCalibrationStep(CalibrationStep.CalibrationInstructionIds calibrationStep)
        {
            var response = Task.Run(() => ProceedCalibrationStepAsync(calibrationStep)).GetAwaiter().GetResult();
            if (response.CalibrationError != null)
            {
                GenericError?.Invoke(this, new GenericErrorEventArgs(response.CalibrationError));
            }
        }

        public void ProceedCalibrationStep(int calibrationStep)
        {
            ProceedCalibrationStep((CalibrationStep.CalibrationInstructionIds)calibrationStep);
        }

        public void Dispose()
        {
            if (_disposed)
            {
                return;
            }
            _disposed = true;
            _connection.PortDisconnected -= OnPortDisconnected;
            _connection.Dispose();
        }
    }
}
