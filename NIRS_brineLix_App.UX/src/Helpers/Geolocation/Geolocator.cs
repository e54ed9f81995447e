/*
 * Keeps the device location fresh in the background. One loop asks the platform geolocator for a
 * location with a timeout, waits a fixed interval and repeats until cancelled. Results go into two
 * fields, the last location and the last error, which GetLatestLocation reads without waiting for
 * a new fix. Starting and cancelling share one CancellationTokenSource field that tells whether a
 * loop is running.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using NIRS_brineLix_App.Exceptions.Geolocation;
using NIRS_brineLix_App.Models.Geolocation;
using NIRS_brineLix_App.UX.Helpers.Exception;
using EssentialsGeolocator = NIRS_brineLix_App.Services.Geolocator.IGeolocator;
using UxConstSettings = NIRS_brineLix_App.UX.Constants.Settings;

namespace NIRS_brineLix_App.UX.Helpers.Geolocation
{
    public class Geolocator : IGeolocator
    {
        private readonly IExceptionHelper _exceptionHelper;
        private readonly EssentialsGeolocator _geolocator;
        /// <summary>
        /// Non-null from a successful start until the next cancel.
        /// </summary>
        private CancellationTokenSource _cts;
        private NIRS_brineLix_App.Models.Geolocation.Geolocation _latestLocation;
        private System.Exception _ex;

        public Geolocator(IExceptionHelper exceptionHelper, EssentialsGeolocator geolocator)
        {
            Preconditions.ThrowIfNull(exceptionHelper, nameof(exceptionHelper));
            Preconditions.ThrowIfNull(geolocator, nameof(geolocator));

            _exceptionHelper = exceptionHelper;
            _geolocator = geolocator;
        }

        public void StartLocationDetection()
        {
            CancellationTokenSource cts = new CancellationTokenSource();

            // Only the call that swaps null for its own source starts a loop. A second start while
            // a loop runs disposes its unused source and does nothing else.
            if (Interlocked.CompareExchange(ref _cts, cts, null) == null)
                Task.Run(async () => await RunLocationDetection(cts.Token));
            else
                cts.Dispose();
        }

        private async Task RunLocationDetection(CancellationToken cancellationToken)
        {
            try
            {
                while (!cancellationToken.IsCancellationRequested)
                {
                    await GetCurrentLocationAndWait(UxConstSettings.GeolocationDetectionTimeout, cancellationToken);
                    await Task.Delay(UxConstSettings.GeolocationDetectionInterval, cancellationToken);
                }
            }
            catch (OperationCanceledException)
            {
                // Ignore silently
            }
        }

        private async Task GetCurrentLocationAndWait(TimeSpan timeout, CancellationToken cancellationToken)
        {
            try
            {
                var location = await _geolocator.GetLocation(timeout, cancellationToken);

                // A null result keeps the previous location and error; a non-null one clears the
                // error.
                if (location != null)
                {
                    _ex = null;
                    _latestLocation = location;
                }
            }
            catch (System.Exception ex) when (ex is not OperationCanceledException)
            {
                // A failure drops the old location, so GetLatestLocation reports the error rather
                // than a stale position. Cancellation is let through so that it ends the loop.
                _ex = ex;
                _latestLocation = null;
            }
        }

        public void CancelLocationDetection()
        {
            // Swapping in null lets a later StartLocationDetection begin a fresh loop.
            var cts = Interlocked.Exchange(ref _cts, null);

            if (cts != null)
            {
                cts.Cancel();
                cts.Dispose();
            }
        }

        public async Task<NIRS_brineLix_App.Models.Geolocation.Geolocation> GetLatestLocation()
        {
            // The error is read once so that both checks below look at the same exception, even if
            // the loop replaces it in the meantime.
            var ex = _ex;

            if (ex == null)
                return _latestLocation;

            // We know it's just a location that couldn't be fetched => we can just return null
            if (ex is GeolocationException && ex.GetType() != typeof(GeolocationException))
                return null;

            // A plain GeolocationException, or an exception of any other type, is logged and shown
            // on each call while it remains the stored error.
            await _exceptionHelper.LogExceptionAndShowDialog(ex, nameof(GetLatestLocation));
            return null;
        }
    }
}
