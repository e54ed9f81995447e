/*
 * Drives a calibration that is started, advanced with ProceedCalibration and can be canceled, with
 * TotalSteps giving its step count. Progress and success share one argument type, while failure
 * and cancel are plain events. Start and Proceed return tasks, but Cancel is synchronous.
 */
using System;
using System.Threading.Tasks;
using NIRS_brineLix_App.Models.Spectrometer.Calibration;
using NIRS_brineLix_App.UX.Events.Calibration;

namespace NIRS_brineLix_App.UX.Helpers.Calibration
{
    public interface ICalibrationHandler
    {
        event EventHandler<CalibrationProceededEventArgs> CalibrationProceeded;

        event EventHandler<CalibrationProceededEventArgs> CalibrationSucceeded;

        event EventHandler CalibrationFailed;

        event EventHandler CalibrationCanceled;

        ICalibrator Calibrator { get; }

        int TotalSteps { get; }

        Task StartCalibration();

        Task ProceedCalibration();

        void CancelCalibration();
    }
}
