/*
 * Searches for spectrometers, with the search started and stopped explicitly, and reports search
 * start, finish and failure through events. Found spectrometers appear in a read-only observable
 * collection that callers can watch but not change directly.
 */
using System;
using System.Collections.ObjectModel;
using System.Threading.Tasks;
using NIRS_brineLix_App.Models.Spectrometer;

namespace NIRS_brineLix_App.UX.Helpers.Spectrometer
{
    public interface ISpectrometerSearcher
    {
        event EventHandler SpectrometerSearchStarted;

        event EventHandler SpectrometerSearchFinished;

        event EventHandler SpectrometerSearchFailed;

        ReadOnlyObservableCollection<NIRS_brineLix_App.Models.Spectrometer.Spectrometer> AvailableSpectrometers { get; }

        Task StartSpectrometerSearch();

        Task StopSpectrometerSearch();

        Task Remove(NIRS_brineLix_App.Models.Spectrometer.Spectrometer spectrometer);
    }
}
