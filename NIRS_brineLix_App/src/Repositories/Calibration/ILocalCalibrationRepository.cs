/*
 * Local store of calibration data entries with add, read all, remove one and remove all.
 */
using NIRS_brineLix_App.Models.Calibration;

using System.Collections.Generic;

namespace NIRS_brineLix_App.Repositories.Calibration
{

    public interface ILocalCalibrationRepository
    {
        void Store(CalibrationData data);

        List<CalibrationData> Read();

        void RemoveEntry(CalibrationData data);

        void RemoveAll();
    }
}
