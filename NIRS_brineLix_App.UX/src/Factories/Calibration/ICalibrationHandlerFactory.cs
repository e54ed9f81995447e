/*
 * Asynchronously builds a calibration handler tied to one connected spectrometer, so creation
 * itself can await work before the handler is returned.
 */
using System.Threading.Tasks;
using NIRS_brineLix_App.Models.Spectrometer;
using NIRS_brineLix_App.UX.Helpers.Calibration;

namespace NIRS_brineLix_App.UX.Factories.Calibration
{
    public interface ICalibrationHandlerFactory
    {
        Task<ICalibrationHandler> Create(ConnectedSpectrometer connectedSpectrometer);
    }
}
