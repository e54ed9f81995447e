/*
 * Connects a spectrometer and returns it as a ConnectedSpectrometer; initializing that connected
 * spectrometer is a separate call.
 */
using NIRS_brineLix_App.Models.Spectrometer;
using System.Threading.Tasks;

namespace NIRS_brineLix_App.UX.Helpers.Spectrometer
{
    public interface ISpectrometerConnector
    {
        Task<ConnectedSpectrometer> ConnectSpectrometer(NIRS_brineLix_App.Models.Spectrometer.Spectrometer spectrometer);

        Task InitializeSpectrometer(ConnectedSpectrometer connectedSpectrometer);
    }
}
