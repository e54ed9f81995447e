/*
 * Async check of a device's calibration blob data; because the task returns no value, any result
 * has to be recorded on the object that is passed in.
 */
using System.Threading.Tasks;
using NIRS_brineLix_Framework.Models.Calibration;

namespace NIRS_brineLix_Framework.Services.CalibrationSanity
{
    public interface ICalibrationSanityService
    {
        Task CheckAndAddValidityToCalibrationData(string deviceId, CalibrationDataForBlob calibrationDataForBlob);
    }
}
