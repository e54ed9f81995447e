/*
 * Evaluates calibration data asynchronously and returns calibration data as the result.
 */
using System.Threading.Tasks;
using NIRS_brineLix_App.Models.Calibration;

namespace NIRS_brineLix_App.Services.Calibration {

    public interface ICalibrationService {
        Task<CalibrationData> EvaluateCalibrationData(CalibrationData calibrationData);
    }

}
