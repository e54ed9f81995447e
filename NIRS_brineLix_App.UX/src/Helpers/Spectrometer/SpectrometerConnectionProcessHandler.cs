/*
 * Drives the connection of one spectrometer. It stops any running search, removes the device from
 * the search results, connects and initializes it, and then fetches external hardware info,
 * passing OnNoUpdate as the callback that registers the device as connected, active and known.
 * Start and finish are reported through IsConnectingSpectrometer and the two events. The finish
 * step sits in a finally block, so it also runs after failures and after the early return when
 * connecting gives nothing. A failed connection shows a message built from localized resources,
 * and other exceptions are logged and shown as a dialog.
 */
using System;
using System.Text;
using System.Threading.Tasks;
using NIRS_brineLix_App.Localization;
using NIRS_brineLix_App.Models.Hardware;
using NIRS_brineLix_App.Models.Message;
using NIRS_brineLix_App.Models.Spectrometer;
using NIRS_brineLix_App.UX.Extensions.Spectrometer;
using NIRS_brineLix_App.UX.Helpers.Exception;
using NIRS_brineLix_App.UX.Helpers.Hardware;
using NIRS_brineLix_App.UX.Services.UserInteraction;

namespace NIRS_brineLix_App.UX.Helpers.Spectrometer
{
    public class SpectrometerConnectionProcessHandler : ISpectrometerConnectionProcessHandler
    {
        private readonly IConnectedSpectrometerManager _connectedSpectrometerManager;
        private readonly IExceptionHelper _exceptionHelper;
        private readonly IExternalHardwareInfoFetcher _externalHardwareInfoFetcher;
        private readonly IKnownSpectrometerManager _knownSpectrometerManager;
        private readonly ISpectrometerConnector _spectrometerConnector;
        private readonly ISpectrometerSearcher _spectrometerSearcher;
        private readonly IUserInteractionService _userInteractionService;

        public SpectrometerConnectionProcessHandler(
            IConnectedSpectrometerManager connectedSpectrometerManager,
            IUserInteractionService userInteractionService, IExceptionHelper exceptionHelper,
            IExternalHardwareInfoFetcher externalHardwareInfoFetcher, IKnownSpectrometerManager knownSpectrometerManager,
            ISpectrometerConnector spectrometerConnector, ISpectrometerSearcher spectrometerSearcher)
        {
            _connectedSpectrometerManager = connectedSpectrometerManager;
            _userInteractionService = userInteractionService;
            _exceptionHelper = exceptionHelper;
            _externalHardwareInfoFetcher = externalHardwareInfoFetcher;
            _knownSpectrometerManager = knownSpectrometerManager;
            _spectrometerConnector = spectrometerConnector;
            _spectrometerSearcher = spectrometerSearcher;
        }

        public bool IsConnectingSpectrometer { get; private set; }

        public event EventHandler SpectrometerConnectionStarted;
        public event EventHandler SpectrometerConnectionFinished;

        public Task ConnectDefaultSpectrometer()
        {
            var knownSpectrometer = _knownSpectrometerManager.GetDefaultSpectrometer();
            // There is nothing to do when no default is stored or it is already connected;
            // returning a completed task then raises neither connection event.
            if (knownSpectrometer == null || knownSpectrometer.IsConnected(_connectedSpectrometerManager))
                return Task.CompletedTask;

            return ConnectSpectrometer(knownSpectrometer);
        }

        public async Task ConnectSpectrometer(NIRS_brineLix_App.Models.Spectrometer.Spectrometer spectrometer)
        {
            try
            {
                // Raised before any awaited work, so listeners see the busy state even if stopping
                // the search throws; the finally block clears it again.
                InformAboutSpectrometerConnectionStart();
                await _spectrometerSearcher.StopSpectrometerSearch();
                await _spectrometerSearcher.Remove(spectrometer);

                var connectedSpectrometer = await _spectrometerConnector.ConnectSpectrometer(spectrometer);
                // The connector returns null only after it has logged and shown its own error, so
                // only the connection-specific message follows here, and the finally block still
                // raises the finish event.
                if (connectedSpectrometer == null)
                {
                    await _userInteractionService.ShowMessage(BuildMessage(spectrometer), UserOption.Continue);
                    return;
                }

                // If initialization fails, the connector disconnects the device and rethrows, so
                // the catch below logs it and the hardware info fetch is skipped.
                await _spectrometerConnector.InitializeSpectrometer(connectedSpectrometer);

                await _externalHardwareInfoFetcher.FetchExternalHardwareInfo(connectedSpectrometer, OnNoUpdate);
            }
            catch (System.Exception exception)
            {
                await _exceptionHelper.LogExceptionAndShowDialog(exception, nameof(ConnectSpectrometer));
            }
            finally
            {
                InformAboutSpectrometerConnectionFinish();
            }
        }

        private void InformAboutSpectrometerConnectionStart()
        {
            IsConnectingSpectrometer = true;
            SpectrometerConnectionStarted?.Invoke(this, EventArgs.Empty);
        }

        private Message BuildMessage(NIRS_brineLix_App.Models.Spectrometer.Spectrometer spectrometer)
        {
            // The localized format receives the spectrometer object itself, so its ToString fills
            // the placeholder; a hint chosen by connection type is appended after a space, and any
            // other connection type gets no hint.
            var builder = new StringBuilder(string.Format(AppResources.Spectrometer_ConnectionNotPossible, spectrometer));

            switch (spectrometer.HardwareInfo.ConnectionType)
            {
                case ConnectionType.BLE:
                    builder.Append(" ").Append(AppResources.Spectrometer_ConnectionNotPossible_Bluetooth);
                    break;
                case ConnectionType.USB:
                case ConnectionType.CDC:
                    builder.Append(" ").Append(AppResources.Spectrometer_ConnectionNotPossible_Wired);
                    break;
            }

            return new Message(AppResources.Spectrometer_ConnectionNotPossible_Title, builder.ToString());
        }

        /// <summary>
        /// This method is called after the init and so all information for the knownSpectrometers is ready to be set.
        /// </summary>
        private async Task OnNoUpdate(ConnectedSpectrometer connectedSpectrometer)
        {
            // The device is added to the connected set before it is made active, and is then
            // recorded among the known spectrometers for the current user.
            await _connectedSpectrometerManager.Add(connectedSpectrometer);
            _connectedSpectrometerManager.SetActive(connectedSpectrometer);

            _knownSpectrometerManager.UpdateKnownSpectrometers(connectedSpectrometer);
        }

        private void InformAboutSpectrometerConnectionFinish()
        {
            IsConnectingSpectrometer = false;
            SpectrometerConnectionFinished?.Invoke(this, EventArgs.Empty);
        }
    }
}
