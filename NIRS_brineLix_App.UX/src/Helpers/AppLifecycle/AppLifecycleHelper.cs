/*
 * Reacts to the app going to sleep and resuming. On sleep, it stops location detection and, when a
 * current user exists and the setting asks for it, disconnects every connected spectrometer and
 * remembers it. On resume with a current user, it restarts location detection if enabled and
 * reconnects the remembered spectrometers one at a time if the reconnect setting is on. The
 * remembered set is the only state linking Sleep to Resume, so Resume reconnects nothing unless an
 * earlier Sleep disconnected spectrometers.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using NIRS_brineLix_App.Models.Spectrometer;
using NIRS_brineLix_App.UX.Helpers.Geolocation;
using NIRS_brineLix_App.UX.Helpers.Spectrometer;
using NIRS_brineLix_App.UX.Helpers.User;
using NIRS_brineLix_App.UX.Helpers.UserSettings;

namespace NIRS_brineLix_App.UX.Helpers.AppLifecycle
{
    public class AppLifecycleHelper : IAppLifecycleHelper
    {
        private readonly IConnectedSpectrometerManager _connectedSpectrometerManager;
        private readonly IGeolocator _geolocator;
        private readonly ISpectrometerConnectionProcessHandler _spectrometerConnectionProcessHandler;
        private readonly IUserManager _userManager;
        private readonly IUserAppSettingsManager _userAppSettingsManager;

        /// <summary>
        /// This is null when nothing is waiting to be reconnected; as a HashSet, it records each
        /// spectrometer once.
        /// </summary>
        private HashSet<NIRS_brineLix_App.Models.Spectrometer.Spectrometer> _spectrometers;

        public AppLifecycleHelper(
            IConnectedSpectrometerManager connectedSpectrometerManager,
            IGeolocator geolocator,
            ISpectrometerConnectionProcessHandler spectrometerConnectionProcessHandler,
            IUserManager userManager,
            IUserAppSettingsManager userAppSettingsManager
        )
        {
            _connectedSpectrometerManager = connectedSpectrometerManager;
            _geolocator = geolocator;
            _spectrometerConnectionProcessHandler = spectrometerConnectionProcessHandler;
            _userManager = userManager;
            _userAppSettingsManager = userAppSettingsManager;
        }

        public void Sleep()
        {
            if (_userManager.CurrentUser is not null && _userAppSettingsManager.DisconnectSpectrometerOnSleep) DisconnectSpectrometers();
            _geolocator.CancelLocationDetection();
        }

        /// <summary>
        /// Each pass takes the first connected spectrometer and disconnects it. The loop ends only
        /// when the manager reports none, so it relies on Disconnect removing that entry from
        /// ConnectedSpectrometers.
        /// </summary>
        private void DisconnectSpectrometers()
        {
            // A fresh set replaces any set left by an earlier sleep that was never followed by a
            // reconnect.
            _spectrometers = new HashSet<NIRS_brineLix_App.Models.Spectrometer.Spectrometer>();
            while (_connectedSpectrometerManager.ConnectedSpectrometers.Any())
            {
                ConnectedSpectrometer spectrometer = _connectedSpectrometerManager.ConnectedSpectrometers.FirstOrDefault();
                
                if (spectrometer is null) continue;
                    
                _spectrometers.Add(spectrometer);
                spectrometer.Disconnect();
            }
        }

        /// <summary>
        /// Being async void, this cannot be awaited, and an exception from reconnecting is not
        /// returned to the caller.
        /// </summary>
        public async void Resume()
        {
            if (_userManager.CurrentUser is not null)
            {
                if (_userAppSettingsManager.IsGeolocatorActive) _geolocator.StartLocationDetection();
                
                if (_spectrometers is not null && _userAppSettingsManager.ReconnectSpectrometerOnResume)
                {
                    await ReconnectSpectrometers();
                }
            }
        }

        private async Task ReconnectSpectrometers()
        {
            // Spectrometers are reconnected one after another, each awaited before the next
            // starts.
            foreach (NIRS_brineLix_App.Models.Spectrometer.Spectrometer spectrometer in _spectrometers)
            {
                await _spectrometerConnectionProcessHandler.ConnectSpectrometer(spectrometer);
            }
            // The set is cleared only after every reconnect completes, so a later Resume does not
            // reconnect the same spectrometers again.
            _spectrometers = null;
        }
    }
}
