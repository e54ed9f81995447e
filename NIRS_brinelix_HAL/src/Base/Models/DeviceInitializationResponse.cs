/*
 * Reports whether device initialization succeeded and whether the device needs an update.
 */
namespace NIRS_brinelix_HAL.Base.Models
{
  public class DeviceInitializationResponse
  {
    public DeviceInitializationResponse(bool success, bool updateRequired)
    {
      Success = success;
      UpdateRequired = updateRequired;
    }

    public bool Success { get; }
    public bool UpdateRequired { get; }
  }
}
