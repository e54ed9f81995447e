/*
 * Finds and connects spectrometers through connection managers obtained from a factory. One
 * manager is taken in the constructor and reused for every connection, while each search calls the
 * factory again. A connection attempt that yields no hardware handler returns null instead of
 * throwing.
 */
using System;
using System.Threading.Tasks;
using NIRS_brineLix_App.Factories.Hardware;
using NIRS_brineLix_App.Models.Hardware;
using NIRS_brineLix_App.Models.Spectrometer;
using NIRS_brineLix_App.Models.Spectrometer.Search;

namespace NIRS_brineLix_App.Services.Spectrometer
{
    public class SpectrometerService : ISpectrometerService
    {
        private readonly IConnectionManager _connectionManager;
        private readonly IConnectionManagerFactory _connectionManagerFactory;

        public SpectrometerService(IConnectionManagerFactory connectionManagerFactory)
        {
            Preconditions.ThrowIfNull(connectionManagerFactory, nameof(connectionManagerFactory));

            // Called once here; every later ConnectSpectrometer call uses this same manager.
            _connectionManager = connectionManagerFactory.Get();
            _connectionManagerFactory = connectionManagerFactory;
        }

        public ISpectrometerSearch StartSpectrometerSearch(Action<Models.Spectrometer.Spectrometer> onNext, Action onCompleted, Action<Exception> onError)
        {
            Preconditions.ThrowIfNull(onNext, nameof(onNext));
            Preconditions.ThrowIfNull(onCompleted, nameof(onCompleted));
            Preconditions.ThrowIfNull(onError, nameof(onError));

            // Gets a manager from the factory for each search, separate from the field used for
            // connecting.
            return new SpectrometerSearch(onNext, onCompleted, onError, _connectionManagerFactory.Get());
        }

        public async Task<ConnectedSpectrometer> ConnectSpectrometer(Models.Spectrometer.Spectrometer spectrometer)
        {
            Preconditions.ThrowIfNull(spectrometer, nameof(spectrometer));

            IHardwareHandler hardwareHandler = await _connectionManager.ConnectToSpectrometer(spectrometer);
            // Callers must check for null, since a failed connection is signalled this way and not
            // by an exception.
            if (hardwareHandler == null)
            {
                return null;
            }
            // Combines the spectrometer's hardware info with the capabilities the handler reports,
            // keeping the handler for later device calls.
            return new ConnectedNirSpectrometer(spectrometer.HardwareInfo, hardwareHandler.HardwareCapabilities, hardwareHandler);
        }
    }
}
