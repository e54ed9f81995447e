/*
 * Base status model for devices, with reflection helpers that find properties carrying
 * DisplayFormatAttribute and format their values. Subclasses add device-specific properties, and
 * because the helpers use GetType they see the runtime subclass's members too.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.Linq;
using Castle.Core.Internal;
using NIRS_brinelix_HAL.Base.Localization;

namespace NIRS_brinelix_HAL.Base.Models
{
  public class DeviceStatus
  {

    /// <summary>
    /// Looks the name up in the DeviceStrings resources and falls back to the name itself if the
    /// lookup throws.
    /// </summary>
    public string GetDisplayName(string name)
    {
      try
      {
	return DeviceStrings.ResourceManager.GetString(name);
      }
      catch (Exception)
      {
	return name;
      }
    }

    public string DisplayFormat(System.Reflection.MemberInfo member)
    {
      var attribute = member.GetAttribute<DisplayFormatAttribute>();
      return attribute?.DataFormatString;
    }

    /// <summary>
    /// Returns null when no public member has that name or the first match is not a property. With
    /// a format, BatteryLevel 87.6 and "{0:0.} %" give "88 %"; without one, the value's ToString is
    /// used.
    /// </summary>
    public string GetFormated(string name)
    {
      var member = GetType().GetMember(name).FirstOrDefault();
      if (member == null)
      {
	return null;
      }
      var prop = member as System.Reflection.PropertyInfo;
      if (prop == null)
      {
	return null;
      }
      var val = prop.GetValue(this);
      string format;
      if ((format = DisplayFormat(member)) != null)
      {
	return string.Format(format, val);
      }
      return val.ToString();
    }

    public virtual bool DeviceReady { get; protected set; }
    [Display(ResourceType = typeof(DeviceStrings), Name = "BatteryLevel")]
    [DisplayFormat(DataFormatString = "{0:0.} %")]
    public float BatteryLevel { get; set; }
    [Display(ResourceType = typeof(DeviceStrings), Name = "BatteryEmptyError")]
    public bool BatteryEmptyError { get; set; }
    [Display(ResourceType = typeof(DeviceStrings), Name = "CalibrationIsSuccessful")]
    public bool CalibrationIsSuccessful { get; set; }
    [Display(ResourceType = typeof(DeviceStrings), Name = "ReceivedSignalStrengthIndicator")]
    [DisplayFormat(DataFormatString = "{0:d} dBm")]
    public int ReceivedSignalStrengthIndicator { get; set; }
    /// <summary>
    /// Only members with DisplayFormatAttribute are listed, so BatteryEmptyError and
    /// CalibrationIsSuccessful, which carry only Display, are left out.
    /// </summary>
    public System.Collections.Generic.IEnumerable<string> GetDisplayProperties()
    {
      return GetType().GetMembers()
	.Where(member => member.GetAttribute<DisplayFormatAttribute>()!=null)
	.Select(m => m.Name);
    }
    
    public long Timestamp { get; set; }
  }
}
