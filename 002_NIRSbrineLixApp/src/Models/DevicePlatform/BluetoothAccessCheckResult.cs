namespace NIRS_brineLix_App.Models.DevicePlatform
{
    public enum UnfulfilledBluetoothAccessRequirement
    {
        LocationAccessNotPermitted,
        BluetoothNotEnabled,
        LocationNotEnabled
    }

    /// <summary>
    /// Whether the phone lets the app use Bluetooth, and if not, the first requirement that is missing.
    /// </summary>
    public class BluetoothAccessCheckResult
    {
        private BluetoothAccessCheckResult(bool areRequirementsFullfilled, UnfulfilledBluetoothAccessRequirement? unfulfilledRequirement)
        {
            AreRequirementsFullfilled = areRequirementsFullfilled;
            UnfulfilledRequirement = unfulfilledRequirement;
        }

        public static BluetoothAccessCheckResult Positive() => new BluetoothAccessCheckResult(true, null);

        public static BluetoothAccessCheckResult Negative(UnfulfilledBluetoothAccessRequirement unfulfilledRequirement) => new BluetoothAccessCheckResult(false, unfulfilledRequirement);

        public bool AreRequirementsFullfilled { get; }

        public UnfulfilledBluetoothAccessRequirement? UnfulfilledRequirement { get; }
    }
}
