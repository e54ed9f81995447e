/*
 * Immutable record of one measurement: its timestamp, whether the payload is encrypted, the
 * encoded data string and the source device id.
 */
namespace NIRS_brinelix_HAL.Base.Models
{
  public class Measurement
  {
    public long Timestamp { get; }
    public bool Encrypted { get; }
    public string EncodedData { get; }
    public string DeviceId { get; }

    public Measurement(long timestamp, bool encrypted, string encodedData, string deviceId)
    {
      Timestamp = timestamp;
      Encrypted = encrypted;
      EncodedData = encodedData;
      DeviceId = deviceId;
    }
  }
}
