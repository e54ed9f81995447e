/*
 * Describes a connected device and can flatten itself into a string-to-string dictionary.
 */
using System.Collections.Generic;
using Newtonsoft.Json.Linq;

namespace NIRS_brinelix_HAL.Base.Models
{
  public class DeviceInfo
  {
    public ConnectionType ConnectionType { get; set; }
    public string DeviceAddress { get; set; }
    public string DeviceId { get; set; }
    public string DeviceName { get; set; }
    public DeviceType DeviceType { get; set; }
    public string FirmwareVersion { get; set; }
    public bool HasBattery { get; set; }
    public bool HasReceivedSignalStrengthIndicator { get; set; }

    public Dictionary<string, string> ToDictionary(bool simplifyDeviceType)
    {
      // Newtonsoft turns every public property into a key, but DeviceType is nested and must
      // become one string before the final conversion: with simplifyDeviceType only its Name is
      // kept, otherwise it becomes compact JSON. A null DeviceType is left untouched.
      var jObject = JObject.FromObject(this);
      if (DeviceType != null & simplifyDeviceType)
      {
        jObject["DeviceType"] = (string)jObject["DeviceType"]["Name"];
      }
      else if (DeviceType != null)
      {
        jObject["DeviceType"] = jObject["DeviceType"].ToString(Newtonsoft.Json.Formatting.None);
      }
      return jObject.ToObject<Dictionary<string, string>>();
    }
  }
}
