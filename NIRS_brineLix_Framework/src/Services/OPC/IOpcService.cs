/*
 * Async OPC operations: one runs on a raw measurement bundle, the other adds OPC information to a
 * device's calibration blob object.
 */
using NIRS_brineLix_Framework.Models.Bundles;
using NIRS_brineLix_Framework.Models.Calibration;
using System.Threading.Tasks;

namespace NIRS_brineLix_Framework.Services.OPC
{
    public interface IOpcService
    {
        Task PerformOpc(RawMeasurementBundle rawMeasurementBundle);
        Task AddOpcInformationToCalibrationData(string deviceId, CalibrationDataForBlob calibrationDataForBlob);
    }
}
