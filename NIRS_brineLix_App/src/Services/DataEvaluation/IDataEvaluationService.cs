/*
 * Evaluates measurement data. It turns a multi-measurement result into a list of processed spectra
 * and checks calibration data, returning a validity that carries a reason.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using NIRS_brineLix_App.Models.Calibration;
using NIRS_brineLix_App.Models.Measurement;
using NIRS_brineLix_App.Models.Spectrum;
using NIRS_brineLix_App.Models.Validation;

namespace NIRS_brineLix_App.Services.DataEvaluation {

    public interface IDataEvaluationService {
        Task<List<ProcessedSpectrum>> ComputeSpectra(MultiMeasurementResult multiMeasurementResult);
        Task<ReasonedValidity> ValidateCalibration(CalibrationData calibrationData);
    }

}
