using System.Diagnostics.CodeAnalysis;

namespace NIRS_brineLix_App.Models.Calibration {
public class CalibrationStepResult {

    public static CalibrationStepResult UnfinishedCalibration() => new CalibrationStepResult(calibrationFinished: false, calibrationData: null);

    public static CalibrationStepResult FinishedCalibration(CalibrationData calibrationData) {
        Preconditions.ThrowIfNull(calibrationData, nameof(calibrationData));
        return new CalibrationStepResult(calibrationFinished: true, calibrationData: calibrationData);
    }

    private CalibrationStepResult(bool calibrationFinished, CalibrationData calibrationData) {
        CalibrationFinished = calibrationFinished;
        CalibrationData = calibrationData;
    }

    /// <summary>
    /// Lets callers skip a null check on CalibrationData once CalibrationFinished is true. Only
    /// FinishedCalibration sets true, and it rejects a null calibration.
    /// </summary>
    [MemberNotNullWhen(returnValue: true, nameof(CalibrationData))]
    public bool CalibrationFinished { get; }

    public CalibrationData CalibrationData { get; }
}
}
