/*
 * Status variant that is always ready and adds a reference calibration timestamp and metadata held
 * as a JSON array string.
 */
using System.ComponentModel.DataAnnotations;
using NIRS_brinelix_HAL.Base.Localization;

namespace NIRS_brinelix_HAL.Base.Models
{
  public class DeviceStatusTriNirOne : DeviceStatus
  {
    public override bool DeviceReady { get; protected set; } = true;
    public long TimestampReferenceCalibration { get; set; }
    public string MetaDataAsJsonArray { get; set; }
  }
}
