/*
 * Drives the calibration of a connected spectrometer. Each ProceedCalibration call yields a step
 * result, while status, the current step and the total step count report progress. The process can
 * be cancelled, and its calibration data can be read or set.
 */
using NIRS_brineLix_App.Models.Calibration;
using NIRS_brineLix_App.Models.Observable;

using System;
using System.Threading.Tasks;

namespace NIRS_brineLix_App.Models.Spectrometer.Calibration
{
    public interface ICalibrator
    {
        ConnectedSpectrometer ConnectedSpectrometer { get; }

        IObservableState<CalibratorStatus> Status { get; }

        int TotalSteps { get; }

        event EventHandler ButtonPressed;

        event EventHandler Disconnected;

        CalibrationStep CurrentStep { get; }

        CalibrationData CalibrationData { get; }

        Task<CalibrationStepResult> ProceedCalibration();

        void CancelCalibrationProcess();

        void SetCalibrationData(CalibrationData calibrationData);
    }
}
