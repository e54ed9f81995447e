/*
 * Lets the app react to going to sleep and to resuming through the paired Sleep and Resume calls.
 */
namespace NIRS_brineLix_App.UX.Helpers.AppLifecycle
{
    public interface IAppLifecycleHelper
    {
        void Sleep();

        void Resume();
    }
}
