/*
 * Connects the default spectrometer or a given one, signals start and finish through events, and
 * exposes IsConnectingSpectrometer to show whether a connection is under way.
 */
using System;
using System.Threading.Tasks;

namespace NIRS_brineLix_App.UX.Helpers.Spectrometer
{
    public interface ISpectrometerConnectionProcessHandler
    {
        event EventHandler SpectrometerConnectionStarted;

        event EventHandler SpectrometerConnectionFinished;

        bool IsConnectingSpectrometer { get; }

        Task ConnectDefaultSpectrometer();

        Task ConnectSpectrometer(NIRS_brineLix_App.Models.Spectrometer.Spectrometer spectrometer);
    }
}
