/*
 * Status for one device variant that is always ready, adds a sensor temperature, and hides the
 * battery fields with fixed values, -1 and false, when read through this type.
 */
using System.ComponentModel.DataAnnotations;
using NIRS_brinelix_HAL.Base.Localization;

namespace NIRS_brinelix_HAL.Base.Models
{
  public class DeviceStatusTriNIRmPx : DeviceStatus
  {
    public override bool DeviceReady { get; protected set; } = true;
    [Display(ResourceType = typeof(DeviceStrings), Name = "SensorTemperature")]
    [DisplayFormat(DataFormatString = "{0:0.0 °C}")]
    public float SensorTemperature { get; set; }
    public new float BatteryLevel => -1f;
    public new bool BatteryEmptyError => false;
  }
}
