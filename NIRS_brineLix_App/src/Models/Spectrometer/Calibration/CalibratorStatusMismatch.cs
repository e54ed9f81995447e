/*
 * Pairs a calibrator's current status with the statuses that would have been allowed; a null array
 * becomes empty, so readers need no null check.
 */
using System;

namespace NIRS_brineLix_App.Models.Spectrometer.Calibration
{
    public class CalibratorStatusMismatch
    {
        public CalibratorStatusMismatch(CalibratorStatus current, CalibratorStatus[] permitted)
        {
            Current = current;
            Permitted = permitted ?? Array.Empty<CalibratorStatus>();
        }


        public CalibratorStatus Current { get; }

        public CalibratorStatus[] Permitted { get; }
    }
}
