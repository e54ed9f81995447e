/*
 * Discovers spectrometers and opens a connection to one. A search is started and stopped, and its
 * results arrive through the found, finished and failed events. Connecting to a chosen
 * spectrometer yields a hardware handler for further work.
 */
using NIRS_brineLix_App.Events.Spectrometer;
using NIRS_brineLix_App.Models.Spectrometer;

using System;
using System.Threading.Tasks;

namespace NIRS_brineLix_App.Models.Hardware
{
    public interface IConnectionManager : IDisposable
    {
        event EventHandler<SpectrometerFoundEventArgs> SpectrometerFound;

        event EventHandler<SpectrometerSearchFinishedEventArgs> SpectrometerSearchFinished;

        event EventHandler<SpectrometerSearchFailedEventArgs> SpectrometerSearchFailed;

        /// <summary>
        /// Omitting the argument passes ConnectionType.None.
        /// </summary>
        void StartSpectrometerSearch(ConnectionType connectionType = ConnectionType.None);

        void StopSpectrometerSearch();

        Task<IHardwareHandler> ConnectToSpectrometer(Spectrometer.Spectrometer spectrometer);
    }
}
