using NIRS_brinelix_HAL.Base;
using NIRS_brinelix_HAL.Base.Events;
using NIRS_brinelix_HAL.Base.Logging;
using NIRS_brinelix_HAL.Base.Models;
using NIRS_brinelix_HAL.Base.Models.Errors;
using NIRS_brinelix_HAL.Device.NIRone;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Reactive.Subjects;
using System.Threading;
using System.Threading.Tasks;

namespace NIRS_brinelix_HAL.Devices
{
    /// <summary>
    /// NIRone device ("SYS-IR-R-S.S1..S3"): requests framed by <see cref="ComTriNirOne"/> with the
    /// ids of <see cref="MessageIDs"/>, calibration kept in <see cref="DeviceState"/>, spectra built
    /// by <see cref="SpectraMeasurement"/>.
    /// </summary>
    public class DevTriNirOne : IDevice, IDeviceAsync
    {
        private const int ResponseTimeout = 10000;
        private const string SpectralVersion = "1";
        private readonly ComTriNirOne _com;
        private readonly DeviceState _deviceState = new DeviceState();
        private readonly ConcurrentDictionary<string, TaskCompletionSource<NirOneMessage>> _pending = new ConcurrentDictionary<string, TaskCompletionSource<NirOneMessage>>();
        private readonly SemaphoreSlim _semaphore = new SemaphoreSlim(1, 1);
        private DeviceStatusTriNirOne _deviceStatus = new DeviceStatusTriNirOne();
        private bool _disposed;

        public event EventHandler<DeviceInfoEventArgs> DeviceDisconnected;
        public event EventHandler<ButtonEventArgs> ButtonPressed;
        public event EventHandler<GenericErrorEventArgs> GenericError;
        public event EventHandler CalibrationRequested;

        public Base.Models.DeviceInfo DeviceInfo { get; private set; } = new Base.Models.DeviceInfo();
        public DeviceStatus DeviceStatus => _deviceStatus;
        public BehaviorSubject<DeviceStatus> DeviceStatusSubject { get; } = new BehaviorSubject<DeviceStatus>(new DeviceStatusTriNirOne());

        public DevTriNirOne(IConnection connection)
        {
            _com = new ComTriNirOne(connection);
            _com.OnMessageReceived += OnMessageReceived;
            _com.OnDisconnected += OnDisconnected;
        }

        private void OnDisconnected(object sender, EventArgs e)
        {
            DeviceDisconnected?.Invoke(this, new DeviceInfoEventArgs(DeviceInfo));
        }

        private void OnMessageReceived(object sender, NirOneMessage message)
        {
            switch (message.MessageID)
            {
                case MessageIDs.EventButtonPressed:
                    ButtonPressed?.Invoke(this, new ButtonEventArgs());
                    return;
                case MessageIDs.EventBatteryLevel:
                    _deviceState._myDeviceInfo.UpdateBatteryLevel(message.ToUInt());
                    PublishStatus();
                    return;
                case MessageIDs.EventGeneralError:
                    _deviceState._myDeviceInfo.SetErrorStatus(message.ToASCII());
                    GenericError?.Invoke(this, new GenericErrorEventArgs(new HalError(HalError.HalErrorCode.HAL0000_UnknownError, message.ToASCII(), ErrorHandlingInstructions.CancelActionAndShowMessage)));
                    return;
                case MessageIDs.EventScannerMovementDetected:
                    _deviceState._myDeviceInfo.SetErrorStatus(true);
                    GenericError?.Invoke(this, new GenericErrorEventArgs(new HalError(HalError.HalErrorCode.HAL3401_SensorMovementDetected, ErrorHandlingInstructions.RetryUser)));
                    return;
            }
            if (_pending.TryRemove(message.MessageID, out var completion))
            {
                completion.TrySetResult(message);
            }
        }

        private async Task<NirOneMessage> RequestAsync(string requestId, string responseId)
        {
            var completion = new TaskCompletionSource<NirOneMessage>(TaskCreationOptions.RunContinuationsAsynchronously);
            _pending[responseId] = completion;
            await _com.WriteNirOneMessageFrame(requestId);
            if (await Task.WhenAny(completion.Task, Task.Delay(ResponseTimeout)) != completion.Task)
            {
                _pending.TryRemove(responseId, out _);
                throw new TimeoutException($"No answer {responseId} received within {ResponseTimeout}");
            }
            return completion.Task.Result;
        }

        private async Task<float[]> MeasureAsync()
        {
            await RequestAsync(MessageIDs.RequestStartMeasurement, MessageIDs.ResponseStartMeasurement);
            return (await RequestAsync(MessageIDs.RequestReadResult, MessageIDs.ResponseReadResult)).ToFloat();
        }

        private void PublishStatus()
        {
            _deviceStatus = new DeviceStatusTriNirOne
            {
                BatteryLevel = _deviceState._myDeviceInfo.BatteryLevel,
                CalibrationIsSuccessful = _deviceState.IsMeasurementReady(),
                TimestampReferenceCalibration = _deviceState.TimestampCalRef,
                MetaDataAsJsonArray = Newtonsoft.Json.JsonConvert.SerializeObject(_deviceState._myDeviceInfo.GetErrorStatus()),
                ReceivedSignalStrengthIndicator = _deviceState.Rssi,
                Timestamp = DateTimeOffset.UtcNow.ToUnixTimeSeconds(),
            };
            DeviceStatusSubject.OnNext(_deviceStatus);
        }

        public async Task<DeviceInitializationResponse> InitializeDeviceAsync()
        {
            await _semaphore.WaitAsync();
            try
            {
                var info = await RequestAsync(MessageIDs.RequestDeviceInfo, MessageIDs.ResponseDeviceInfo);
                _deviceState.SetDeviceInfo(info.ToASCII());
                _deviceState.IsConfigInitialized = _deviceState._isDeviceInfoSet;
                var connection = _com.GetConnectionInfos();
                DeviceInfo = new Base.Models.DeviceInfo
                {
                    ConnectionType = connection.GetConnectionType(),
                    DeviceAddress = connection.DeviceAddress,
                    DeviceId = _deviceState._myDeviceInfo.SerialNumber,
                    DeviceName = connection.Name,
                    DeviceType = connection.DeviceType,
                    FirmwareVersion = _deviceState._myDeviceInfo.SoftwareVersion,
                    HasBattery = true,
                    HasReceivedSignalStrengthIndicator = connection.GetConnectionType().HasSignalStrength(),
                };
                PublishStatus();
                CalibrationRequested?.Invoke(this, EventArgs.Empty);
                return new DeviceInitializationResponse(!string.IsNullOrEmpty(DeviceInfo.DeviceId), false);
            }
            finally
            {
                _semaphore.Release();
            }
        }

        public CalibrationProcess GetCalibrationProcess()
        {
            return new CalibrationProcess("CalibrationTriNirOne", new List<CalibrationStep>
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
            await _semaphore.WaitAsync();
            try
            {
                switch (calibrationStep)
                {
                    case CalibrationStep.CalibrationInstructionIds.I1000_Reflection_Background_Default:
                        _deviceState.SetOpenPortCalMeasurement(await MeasureAsync());
                        return new CalibrationStepResponse(true, false, null, null);
                    case CalibrationStep.CalibrationInstructionIds.I1100_Reflectance_Reference_Default:
                        var success = _deviceState.SetRefCalMeasurement(await MeasureAsync());
                        PublishStatus();
                        var data = new CalibrationData(new List<CalibrationMeasurement>(), new CalibrationHealthStatus(success, _deviceStatus), _deviceState.TimestampCalRef);
                        return new CalibrationStepResponse(true, true, data,
                            success ? null : new HalError(HalError.HalErrorCode.HAL2022_InsufficientReferenceSignal, ErrorHandlingInstructions.RetryUser));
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
            if (!_deviceState.IsMeasurementReady())
            {
                throw new HalException("Measurement not possible. Calibration needed!", HalError.HalErrorCode.HAL1010_DeviceNotReadyUncalibrated);
            }
            await _semaphore.WaitAsync();
            try
            {
                var amplitudes = new ReadOnlyCollection<float>(await MeasureAsync());
                var spectrum = new SpectraMeasurement(amplitudes, _deviceState, true, SpectralVersion);
                return new Measurement(DateTimeOffset.UtcNow.ToUnixTimeSeconds(), false, NirOneHelper.ObjectToBase64(spectrum), DeviceInfo.DeviceId);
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
            _com.OnMessageReceived -= OnMessageReceived;
            _com.OnDisconnected -= OnDisconnected;
            _com.Dispose();
        }
    }
}
