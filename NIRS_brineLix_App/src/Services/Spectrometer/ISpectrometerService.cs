/*
 * Starts a spectrometer search that reports found spectrometers through onNext, with completion
 * and error callbacks, and connects to a given spectrometer.
 */
using System;
using System.Threading.Tasks;
using NIRS_brineLix_App.Models.Spectrometer;
using NIRS_brineLix_App.Models.Spectrometer.Search;

namespace NIRS_brineLix_App.Services.Spectrometer {

    public interface ISpectrometerService {
        ISpectrometerSearch StartSpectrometerSearch(Action<Models.Spectrometer.Spectrometer> onNext, Action onCompleted, Action<Exception> onError);
        Task<ConnectedSpectrometer> ConnectSpectrometer(Models.Spectrometer.Spectrometer spectrometer);
    }

}
