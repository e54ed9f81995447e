/*
 * Captures firmware transfer progress as package counts plus a derived fraction. The constructor
 * requires that transferred is at least zero, total is above zero and transferred does not exceed
 * total.
 */
namespace NIRS_brineLix_App.Models.Firmware
{
    public class FirmwareUpdateProgress
    {
        public FirmwareUpdateProgress(int transferredPackages, int totalPackages)
        {
            Preconditions.ThrowIfIntIsNegative(transferredPackages, nameof(transferredPackages));
            Preconditions.ThrowIfIntIsNonPositive(totalPackages, nameof(totalPackages));
            Preconditions.ThrowIfFirstIsGreaterThanSecond(
                transferredPackages, totalPackages,
                nameof(transferredPackages), nameof(totalPackages)
            );

            TransferredPackages = transferredPackages;
            TotalPackages = totalPackages;
            // The cast avoids integer division, e.g. 3 of 12 packages gives 0.25. The checks above
            // keep the value between 0 and 1.
            Progress = (double)transferredPackages / totalPackages;
        }

        public int TransferredPackages { get; }

        public int TotalPackages { get; }

        public double Progress { get; }
    }
}
