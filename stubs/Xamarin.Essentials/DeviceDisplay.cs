// Stand-in for Xamarin.Essentials.DeviceDisplay: the keep-screen-on flag of the host's window.
namespace Xamarin.Essentials
{
    public static class DeviceDisplay
    {
        public static bool KeepScreenOn { get; set; }
    }
}
