/*
 * Tracks the connected spectrometers and which one is active, raising ActiveSpectrometerChanged
 * and CalibrationRecommended. Adding a spectrometer is asynchronous, while setting the active one
 * and disconnecting all are synchronous. UpdateCalibrationData takes offline and online
 * calibration data together.
 */
using System;
using System.Collections.ObjectModel;
using System.Threading.Tasks;
using NIRS_brineLix_App.Models.Calibration;
using NIRS_brineLix_App.Models.Spectrometer;
using NIRS_brineLix_App.UX.Events.Spectrometer;

namespace NIRS_brineLix_App.UX.Helpers.Spectrometer
{
    public interface IConnectedSpectrometerManager
    {
        event EventHandler<ActiveSpectrometerChangedEventArgs> ActiveSpectrometerChanged;

        event EventHandler<CalibrationRecommendedEventArgs> CalibrationRecommended;

        /// <summary>
        /// A read-only observable view, so callers can watch for changes but cannot add or remove
        /// items through it.
        /// </summary>
        ReadOnlyObservableCollection<ConnectedSpectrometer> ConnectedSpectrometers { get; }

        ConnectedSpectrometer ActiveSpectrometer { get; }

        void DisconnectAllSpectrometers();

        Task Add(ConnectedSpectrometer connectedSpectrometer);

        void SetActive(ConnectedSpectrometer connectedSpectrometer);

        Task UpdateCalibrationData(CalibrationData offlineCalibrationData, CalibrationData onlineCalibrationData);
    }
}
