using NIRS_brineLix_App.Localization;
using NIRS_brineLix_App.Models.Message;

namespace NIRS_brineLix_App.Models.DevicePlatform
{
    /// <summary>
    /// A requirement for Bluetooth access that the phone does not meet, with the message that tells
    /// the user what to do.
    /// </summary>
    public sealed class UnfulfilledBluetoothAccessRequirement : IMessageProvider
    {
        public static readonly UnfulfilledBluetoothAccessRequirement LocationAccessNotPermitted = new UnfulfilledBluetoothAccessRequirement(nameof(LocationAccessNotPermitted), () => AppResources.PermissionForGPSHasNotBeenGiven);
        public static readonly UnfulfilledBluetoothAccessRequirement BluetoothNotEnabled = new UnfulfilledBluetoothAccessRequirement(nameof(BluetoothNotEnabled), () => AppResources.Spectrometer_ConnectionNotPossible_Bluetooth);
        public static readonly UnfulfilledBluetoothAccessRequirement LocationNotEnabled = new UnfulfilledBluetoothAccessRequirement(nameof(LocationNotEnabled), () => AppResources.GPSIsNotActivated);

        private readonly string _name;
        private readonly System.Func<string> _body;

        private UnfulfilledBluetoothAccessRequirement(string name, System.Func<string> body)
        {
            _name = name;
            _body = body;
        }

        public Message.Message GetMessage() => new Message.Message(AppResources.BluetoothAccessMissingTitle, _body());

        public override string ToString() => _name;
    }

    /// <summary>
    /// Whether the phone lets the app use Bluetooth, and if not, the first requirement that is missing.
    /// </summary>
    public class BluetoothAccessCheckResult
    {
        private BluetoothAccessCheckResult(UnfulfilledBluetoothAccessRequirement? unfulfilledRequirement)
        {
            UnfulfilledRequirement = unfulfilledRequirement;
        }

        public static BluetoothAccessCheckResult Positive() => new BluetoothAccessCheckResult(null);

        public static BluetoothAccessCheckResult Negative(UnfulfilledBluetoothAccessRequirement unfulfilledRequirement) =>
            new BluetoothAccessCheckResult(Preconditions.ThrowIfNull(unfulfilledRequirement, nameof(unfulfilledRequirement)));

        public bool AreRequirementsFullfilled => UnfulfilledRequirement is null;

        public UnfulfilledBluetoothAccessRequirement? UnfulfilledRequirement { get; }
    }
}
