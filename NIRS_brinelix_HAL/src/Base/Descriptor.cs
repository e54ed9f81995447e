/*
 * Holds the manufacturer, product and serial number strings that describe a device.
 */
using NIRS_brinelix_HAL.Base.Models;

namespace NIRS_brinelix_HAL.Base
{
  public class Descriptor
  {
    public string Manufacturer { get; set; }
    public string Product { get; set; }
    public string SerialNumber { get; set; }
    
  }
}
