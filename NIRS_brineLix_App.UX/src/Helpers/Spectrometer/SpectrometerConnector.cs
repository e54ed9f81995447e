/*
 * Wraps the spectrometer service's connect call and the device's own initialization. Connection
 * errors are logged, shown and turned into a null result. Initialization retries on hardware
 * errors whose instruction asks for an automatic retry; any other error disconnects the device and
 * is rethrown for the caller to handle.
 */
using System.Threading.Tasks;
using NIRS_brineLix_App.Exceptions.Hardware;
using NIRS_brineLix_App.Models.Hardware;
using NIRS_brineLix_App.Models.Spectrometer;
using NIRS_brineLix_App.Services.Spectrometer;
using NIRS_brineLix_App.UX.Helpers.Exception;

namespace NIRS_brineLix_App.UX.Helpers.Spectrometer
{
    public class SpectrometerConnector : ISpectrometerConnector
    {
        private readonly IExceptionHelper _exceptionHelper;
        private readonly ISpectrometerService _spectrometerService;

        public SpectrometerConnector(IExceptionHelper exceptionHelper, ISpectrometerService spectrometerService)
        {
            _exceptionHelper = exceptionHelper;
            _spectrometerService = spectrometerService;
        }

        public async Task<ConnectedSpectrometer> ConnectSpectrometer(NIRS_brineLix_App.Models.Spectrometer.Spectrometer spectrometer)
        {
            try
            {
                return await _spectrometerService.ConnectSpectrometer(spectrometer);
            }
            catch (System.Exception exception)
            {
                await _exceptionHelper.LogExceptionAndShowDialog(exception, nameof(ConnectSpectrometer));
                return null;
            }
        }

        public async Task InitializeSpectrometer(ConnectedSpectrometer connectedSpectrometer)
        {
            try
            {
                await connectedSpectrometer.Initialize();
            }
            catch (HardwareException exception) when (exception.Error.Instruction.ShouldRetryAutomatically())
            {
                // Retries by calling itself, so it repeats until Initialize succeeds or throws an
                // error not marked for automatic retry; that later failure still disconnects and
                // rethrows from the inner call.
                await InitializeSpectrometer(connectedSpectrometer);
            }
            catch (System.Exception)
            {
                connectedSpectrometer.Disconnect();
                throw;
            }
        }
    }
}
