/*
 * Runs a sync that is begun with Start and ended with an awaitable Stop. It reports synced
 * calibration data, synced bundles, deleted bundles by int, and failures with an exception and a
 * string through callbacks given to Subscribe. It can also report whether sync data exists and
 * remove all of it.
 */
using System;
using System.Threading.Tasks;
using NIRS_brineLix_App.Models.Calibration;
using NIRS_brineLix_App.Models.Bundle;

namespace NIRS_brineLix_App.UX.Services.Sync
{
    public interface ISyncService
    {
        void Subscribe(
            Func<CalibrationData, CalibrationData, Task> calibrationDataSyncedCallback,
            Func<NirsBundle, Task> bundleSyncedCallback,
            Func<int, Task> bundleDeletedCallback,
            Action<Exception, string> syncFailedCallback);

        void Start();

        Task Stop();

        bool HasSyncData();

        Task RemoveAllSyncData();
    }
}
