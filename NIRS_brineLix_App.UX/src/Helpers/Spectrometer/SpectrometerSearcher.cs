/*
 * Runs one spectrometer search at a time through the spectrometer service and mirrors each found
 * device into an observable list that is only changed on the main thread. The _isRunning flag is
 * set atomically on start and reset under _resetLock by completion, error or an explicit stop;
 * this keeps a second start from launching a parallel search. Where wired connections are not
 * supported, Bluetooth permissions and features must be confirmed before a search starts. Events
 * signal start, finish and failure, and an explicit stop raises the finish event itself.
 */
using System;
using System.Collections.ObjectModel;
using System.Threading;
using System.Threading.Tasks;
using NIRS_brineLix_App.Models.Spectrometer;
using NIRS_brineLix_App.Models.Spectrometer.Search;
using NIRS_brineLix_App.Services.Hardware;
using NIRS_brineLix_App.Services.Spectrometer;
using NIRS_brineLix_App.Services.Thread;
using NIRS_brineLix_App.UX.Helpers.DevicePlatform;
using NIRS_brineLix_App.UX.Helpers.Exception;

namespace NIRS_brineLix_App.UX.Helpers.Spectrometer
{
    public class SpectrometerSearcher : ISpectrometerSearcher
    {
        private readonly ObservableCollection<NIRS_brineLix_App.Models.Spectrometer.Spectrometer> _availableSpectrometers;
        private readonly IConnectionTypeSupport _connectionTypeSupport;
        private readonly IDevicePlatformHelper _devicePlatformHelper;
        private readonly IExceptionHelper _exceptionHelper;
        private readonly IMainThread _mainThread;
        private readonly object _resetLock = new object();
        private readonly ISpectrometerService _spectrometerService;
        /// <summary>
        /// Holds 0 or 1 as an int so Interlocked.Exchange can test and set it in one step.
        /// </summary>
        private int _isRunning;
        private ISpectrometerSearch _spectrometerSearch;

        public SpectrometerSearcher(IConnectionTypeSupport connectionTypeSupport,
            IDevicePlatformHelper devicePlatformHelper, IExceptionHelper exceptionHelper, IMainThread mainThread,
            ISpectrometerService spectrometerService)
        {
            _connectionTypeSupport = connectionTypeSupport;
            _devicePlatformHelper = devicePlatformHelper;
            _exceptionHelper = exceptionHelper;
            _mainThread = mainThread;
            _spectrometerService = spectrometerService;

            _availableSpectrometers = new ObservableCollection<NIRS_brineLix_App.Models.Spectrometer.Spectrometer>();
        }

        public bool IsRunning => _isRunning != 0;

        /// <summary>
        /// Each read creates a new read-only wrapper over the same underlying collection, so later
        /// changes still show through it.
        /// </summary>
        public ReadOnlyObservableCollection<NIRS_brineLix_App.Models.Spectrometer.Spectrometer> AvailableSpectrometers =>
            new ReadOnlyObservableCollection<NIRS_brineLix_App.Models.Spectrometer.Spectrometer>(_availableSpectrometers);

        public event EventHandler SpectrometerSearchStarted;
        public event EventHandler SpectrometerSearchFinished;
        public event EventHandler SpectrometerSearchFailed;

        public async Task StartSpectrometerSearch()
        {
            if (!_connectionTypeSupport.AreWiredConnectionsSupported)
            {
                if (!await _devicePlatformHelper.CheckPermissionsForBluetoothAccessAndRequestIfNotYetGranted())
                    return;

                if (!await _devicePlatformHelper.CheckFeaturesForBluetoothAccess()) return;
            }

            // Exchange returns the previous value, so a caller that finds 1 already stored returns
            // without starting a second search; the permission checks run before this, so a
            // refusal never sets the flag.
            if (Interlocked.Exchange(ref _isRunning, 1) != 0) return;

            SpectrometerSearchStarted?.Invoke(this, EventArgs.Empty);

            // Cleared before the new search starts so that results from an earlier run do not
            // remain.
            await _mainThread.InvokeOnMainThreadAsync(() => { _availableSpectrometers.Clear(); });

            _spectrometerSearch = _spectrometerService.StartSpectrometerSearch(OnNext, OnCompleted, OnError);
        }

        /// <summary>
        /// Declared async void because the service takes plain callbacks; the add is sent to the
        /// main thread since the collection is only changed there.
        /// </summary>
        private async void OnNext(NIRS_brineLix_App.Models.Spectrometer.Spectrometer spectrometer)
        {
            await _mainThread.InvokeOnMainThreadAsync(() => { _availableSpectrometers.Add(spectrometer); });
        }

        private void OnCompleted()
        {
            SpectrometerSearchFinished?.Invoke(this, EventArgs.Empty);

            lock (_resetLock)
            {
                // Reset under the same lock as StopSpectrometerSearch so a stop and a completion
                // cannot interleave their updates.
                _spectrometerSearch = null;
                _isRunning = 0;
            }
        }

        private async void OnError(System.Exception ex)
        {
            await _exceptionHelper.LogExceptionAndShowDialog(ex, nameof(OnError));
            SpectrometerSearchFailed?.Invoke(this, EventArgs.Empty);

            lock (_resetLock)
            {
                _spectrometerSearch = null;
                _isRunning = 0;
            }
        }

        public async Task StopSpectrometerSearch()
        {
            try
            {
                lock (_resetLock)
                {
                    // A null search means none is running or it has already ended, so a stop then
                    // does nothing and raises no event.
                    if (_spectrometerSearch == null) return;

                    _spectrometerSearch.Cancel();
                    SpectrometerSearchFinished?.Invoke(this, EventArgs.Empty);
                    _spectrometerSearch = null;
                    _isRunning = 0;
                }
            }
            catch (System.Exception exception)
            {
                await _exceptionHelper.LogExceptionAndShowDialog(exception, nameof(StopSpectrometerSearch));
            }
        }

        public Task Remove(NIRS_brineLix_App.Models.Spectrometer.Spectrometer spectrometer) =>
            _mainThread.InvokeOnMainThreadAsync(() => { _availableSpectrometers.Remove(spectrometer); });
    }
}
