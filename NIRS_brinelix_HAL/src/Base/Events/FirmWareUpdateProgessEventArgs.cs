using System;

namespace NIRS_brinelix_HAL.Base.Events
{
    /// <summary>
    /// Contains information about the status of the firmware update.
    /// </summary>
    public class FirmWareUpdateProgessEventArgs : EventArgs
    {
        /// <summary>
        /// Total number of packages.
        /// </summary>
        public readonly Int32 TotalPackages;

        /// <summary>
        /// Number of packages already sent.
        /// </summary>
        public readonly Int32 PackagesTransfered;

        /// <summary>
        /// ctor
        /// </summary>
        /// <param name="totalPackages"></param>
        /// <param name="packagesTransfered"></param>
        public FirmWareUpdateProgessEventArgs(Int32 totalPackages, Int32 packagesTransfered)
        {
            // Stored unchecked, so nothing keeps PackagesTransfered within 0 to TotalPackages; a
            // percentage such as 30 of 120 giving 25 needs a zero total handled.
            TotalPackages = totalPackages;
            PackagesTransfered = packagesTransfered;
        }
    }
}
