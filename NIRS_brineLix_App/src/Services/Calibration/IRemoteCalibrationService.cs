namespace NIRS_brineLix_App.Services.Calibration
{
    public interface IRemoteCalibrationService : ICalibrationService
    {
    }
}
