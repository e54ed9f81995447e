/*
 * Defines the four-character codes that name each message exchanged with the NIRone device; the
 * first two characters give the kind of message (01 for requests, 02 for responses, 03 for
 * events).
 */
namespace NIRS_brinelix_HAL.Device.NIRone;

public static class MessageIDs
{
    /// <summary>
    /// Each response code shares its last two characters with the request it answers, so a request
    /// of 0100 is answered by 0200.
    /// </summary>
    public const string RequestSerialnumber = "0100";

    public const string ResponseSerialnumber = "0200";

    public const string RequestSetParameters = "0101";

    public const string ResponseSetParameters = "0201";

    public const string RequestStartMeasurement = "0102";

    public const string ResponseStartMeasurement = "0202";

    public const string RequestReadResult = "0103";

    public const string ResponseReadResult = "0203";

    public const string RequestDeviceInfo = "0104";

    public const string ResponseDeviceInfo = "0204";

    public const string RequestLEDControl = "0105";

    public const string ResponseLEDControl = "0205";

    public const string RequestInactivityTimer = "0107";

    public const string ResponseInactivityTimer = "0207";

    /// <summary>
    /// The event codes are not part of any request and response pair in this class.
    /// </summary>
    public const string EventButtonPressed = "0300";

    public const string EventBatteryLevel = "0301";

    public const string EventGeneralError = "0302";

    public const string EventScannerMovementDetected = "0303";
}
