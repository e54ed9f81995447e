/*
 * Tracks the connected spectrometers, lets one be made active, and raises calibration
 * recommendations for the active one. Added devices get a Disconnected handler, and the observable
 * list is changed only through the main-thread service. When a device disconnects it is removed,
 * and if it was active the first remaining device, or null, takes its place. Changing the active
 * device stops the old status subscription and timers, revokes the old device's recommendation,
 * subscribes to the new device's status stream and then announces the change. Each calibrated
 * status restarts two timers: one raises CalibrationRecommended as a forewarning, the other as the
 * due recommendation.
 */
namespace NIRS_brineLix_App.UX.Helpers.Spectrometer
{
    using System;
    using System.Threading.Tasks;
    using NIRS_brineLix_App.Models.Automation;
    using NIRS_brineLix_App.Services.Automation;
    using NIRS_brineLix_App.Services.Thread;
    using NIRS_brineLix_App.UX.Constants;
    using NIRS_brineLix_App.UX.Events.Spectrometer;
    using NIRS_brineLix_App.UX.Helpers.UserSettings;
    using NIRS_brineLix_App.UX.Models.Spectrometer;

    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.Linq;

    using NIRS_brineLix_App.Models.Calibration;
    using NIRS_brineLix_App.Models.Spectrometer;
    using NIRS_brineLix_App.Models.Spectrometer.Status;

    public class ConnectedSpectrometerManager : IConnectedSpectrometerManager
    {
        private readonly IAutomationService _automationService;
        private readonly IMainThread _mainThread;
        private readonly IUserAppSettingsManager _userAppSettingsManager;

        /// <summary>
        /// Backing list for ConnectedSpectrometers; Add and the disconnect handler change it only
        /// inside InvokeOnMainThreadAsync, so its change notifications are raised on the main
        /// thread.
        /// </summary>
        private readonly ObservableCollection<ConnectedSpectrometer> _connectedSpectrometers;

        private ConnectedSpectrometer _activeSpectrometer;
        /// <summary>
        /// Subscription to the active device's CalibrationStatus stream; it is null while no device
        /// is active, and it is disposed before the active device changes so a former device's
        /// statuses no longer restart the timers.
        /// </summary>
        private IDisposable _calibrationStatusSubscription;

        /// <summary>
        /// Handles returned by StartExecutor for the two pending recommendation callbacks, kept so
        /// ClearTimers can dispose them before new ones are started.
        /// </summary>
        private IDisposable _calibrationForewarningTimer;
        private IDisposable _calibrationRecommandationTimer;

        public ConnectedSpectrometerManager(IAutomationService automationService, IMainThread mainThread, IUserAppSettingsManager userAppSettingsManager)
        {
            Preconditions.ThrowIfNull(automationService, nameof(automationService));
            Preconditions.ThrowIfNull(mainThread, nameof(mainThread));
            Preconditions.ThrowIfNull(userAppSettingsManager, nameof(userAppSettingsManager));

            _automationService = automationService;
            _mainThread = mainThread;
            _userAppSettingsManager = userAppSettingsManager;

            _connectedSpectrometers = new ObservableCollection<ConnectedSpectrometer>();
        }

        public event EventHandler<ActiveSpectrometerChangedEventArgs> ActiveSpectrometerChanged;
        public event EventHandler<CalibrationRecommendedEventArgs> CalibrationRecommended;

        /// <summary>
        /// Each read builds a new read-only wrapper over the same backing list, so the wrapper
        /// reflects later adds and removals but cannot make them.
        /// </summary>
        public ReadOnlyObservableCollection<ConnectedSpectrometer> ConnectedSpectrometers => new ReadOnlyObservableCollection<ConnectedSpectrometer>(_connectedSpectrometers);

        public ConnectedSpectrometer ActiveSpectrometer
        {
            get => _activeSpectrometer;
            set
            {
                ConnectedSpectrometer oldSpectrometer = _activeSpectrometer;
                ConnectedSpectrometer newSpectrometer = value;

                // Assigning the current device again does nothing, and its running timers keep
                // their schedule. The order matters: the old stream and timers stop first, then
                // the old device's recommendation is withdrawn (even when the old device is null),
                // and only after the new device is stored and subscribed does
                // ActiveSpectrometerChanged fire, so handlers already see the new device.
                if (newSpectrometer != oldSpectrometer)
                {
                    ClearSubscriptions();
                    RevokeCalibrationRecommandation(oldSpectrometer);
                    _activeSpectrometer = newSpectrometer;
                    SubscribeToCalibrationStatus(newSpectrometer);

                    ActiveSpectrometerChanged?.Invoke(this, new ActiveSpectrometerChangedEventArgs(newSpectrometer));
                }
            }
        }

        private void ClearSubscriptions()
        {
            if (_calibrationStatusSubscription != null)
            {
                _calibrationStatusSubscription.Dispose();
                _calibrationStatusSubscription = null;
            }

            ClearTimers();
        }

        private void ClearTimers()
        {
            if (_calibrationForewarningTimer != null)
            {
                _calibrationForewarningTimer.Dispose();
                _calibrationForewarningTimer = null;
            }
            if (_calibrationRecommandationTimer != null)
            {
                _calibrationRecommandationTimer.Dispose();
                _calibrationRecommandationTimer = null;
            }
        }

        /// <summary>
        /// Signals that no recommendation is pending for the given device, which may be null, by
        /// passing false and TimeSpan.MinValue instead of a remaining time.
        /// </summary>
        private void RevokeCalibrationRecommandation(ConnectedSpectrometer connectedSpectrometer)
        {
            CalibrationRecommended?.Invoke(this, new CalibrationRecommendedEventArgs(new CalibrationRecommendationInfo(connectedSpectrometer, false, TimeSpan.MinValue)));
        }

        private void SubscribeToCalibrationStatus(ConnectedSpectrometer connectedSpectrometer)
        {
            if (connectedSpectrometer != null)
            {
                _calibrationStatusSubscription = connectedSpectrometer.CalibrationStatus.Subscribe(OnNextCalibrationStatus);
            }
        }

        /// <summary>
        /// Runs for each status from the active device's stream. Clearing first makes a new
        /// calibrated status restart both countdowns rather than add more. An uncalibrated status
        /// leaves no timers and revokes the recommendation.
        /// </summary>
        private void OnNextCalibrationStatus(CalibrationStatus calibrationStatus)
        {
            ClearTimers();

            if (calibrationStatus.IsCalibrated)
            {
                SetCalibrationForewarningTimer();
                SetCalibrationRecommandationTimer();
            }
            else
            {
                RevokeCalibrationRecommandation(ActiveSpectrometer);
            }
        }

        private void SetCalibrationForewarningTimer()
        {
            // The delay is the user's recommendation span minus the lead time, so a span of 8
            // hours with a lead time of 1 hour gives 7 hours. When it fires, the callback reports
            // whichever device is active then, with the lead time as the time left. Its error and
            // completion callbacks do nothing.
            AutomationSettings automationSettings = new AutomationSettings(1, _userAppSettingsManager.CalibrationRecommendationTimeSpan.ToTimeSpan() - Settings.CalibrationRecommendationLeadTime, TimeSpan.FromSeconds(1));

            _calibrationForewarningTimer = _automationService.StartExecutor(() => { CalibrationRecommended?.Invoke(this, new CalibrationRecommendedEventArgs(new CalibrationRecommendationInfo(ActiveSpectrometer, true, Settings.CalibrationRecommendationLeadTime))); },
                                                                            (e) => { },
                                                                            () => { },
                                                                            automationSettings);
        }

        private void SetCalibrationRecommandationTimer()
        {
            // Uses the full span, so it fires one lead time after the forewarning and reports
            // TimeSpan.Zero as the time left.
            AutomationSettings automationSettings = new AutomationSettings(1, _userAppSettingsManager.CalibrationRecommendationTimeSpan.ToTimeSpan(), TimeSpan.FromSeconds(1));

            _calibrationRecommandationTimer = _automationService.StartExecutor(() => { CalibrationRecommended?.Invoke(this, new CalibrationRecommendedEventArgs(new CalibrationRecommendationInfo(ActiveSpectrometer, true, TimeSpan.Zero))); },
                                                                               (e) => { },
                                                                               () => { },
                                                                               automationSettings);
        }

        public Task Add(ConnectedSpectrometer connectedSpectrometer)
        {
            // The handler is attached before the device enters the list; the returned task
            // completes once the main thread has added it.
            RegisterSpectrometerEventHandlers(connectedSpectrometer);

            return _mainThread.InvokeOnMainThreadAsync(() => _connectedSpectrometers.Add(connectedSpectrometer));
        }
        
        private void RegisterSpectrometerEventHandlers(ConnectedSpectrometer connectedSpectrometer)
        {
            connectedSpectrometer.Disconnected += ConnectedSpectrometer_SpectrometerDisconnected;
        }

        private void DeregisterSpectrometerEventHandlers(ConnectedSpectrometer connectedSpectrometer)
        {
            connectedSpectrometer.Disconnected -= ConnectedSpectrometer_SpectrometerDisconnected;
        }

        private async void ConnectedSpectrometer_SpectrometerDisconnected(object sender, EventArgs e)
        {
            await HandleSpectrometerDisconnection(sender);
        }

        private async Task HandleSpectrometerDisconnection(object sender)
        {
            // The direct cast requires the sender to be the ConnectedSpectrometer whose
            // Disconnected event was hooked in Add.
            ConnectedSpectrometer disconnectedSpectrometer = (ConnectedSpectrometer)sender;

            DeregisterSpectrometerEventHandlers(disconnectedSpectrometer);

            await _mainThread.InvokeOnMainThreadAsync(() => _connectedSpectrometers.Remove(disconnectedSpectrometer));

            // Checked after the removal, so FirstOrDefault chooses among the remaining devices;
            // with none left the active device becomes null.
            if (disconnectedSpectrometer == ActiveSpectrometer)
            {
                ActiveSpectrometer = ConnectedSpectrometers.FirstOrDefault();
            }
        }
        
        public void SetActive(ConnectedSpectrometer connectedSpectrometer)
        {
            ActiveSpectrometer = connectedSpectrometer;
        }

        public async Task UpdateCalibrationData(CalibrationData offlineCalibrationData, CalibrationData onlineCalibrationData)
        {
            // The list is copied on the main thread, where it is changed, and the loop then works
            // on the copy.
            var connectedSpectrometers = await _mainThread.InvokeOnMainThreadAsync(() => new List<ConnectedSpectrometer>(this.ConnectedSpectrometers));

            foreach (ConnectedSpectrometer spectrometer in connectedSpectrometers)
            {
                CalibrationStatus calibrationStatus = spectrometer.CalibrationStatus.Value;

                // Only devices whose status carries the given offline calibration's identifier are
                // switched to the online calibration's Id, and the existing status object is
                // changed in place.
                if (calibrationStatus.OfflineCalibrationIdentifier == offlineCalibrationData.OfflineIdentifier)
                {
                    calibrationStatus.SetToOnline(onlineCalibrationData.Id);
                }
            }
        }

        public void DisconnectAllSpectrometers()
        {
            // Iterates over a copy because each Disconnect can raise Disconnected, whose handler
            // removes the device from the backing list.
            var spectrometers = new List<ConnectedSpectrometer>(this.ConnectedSpectrometers);

            foreach (var spectrometer in spectrometers)
            {
                spectrometer.Disconnect();
            }
        }
    }
}
