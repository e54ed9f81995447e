/*
 * Minimal logging contract with a single method that records a text event.
 */
namespace NIRS_brineLix_Framework.Services.Logging
{
    public interface ILogService
    {
        void TrackEvent(string message);
    }
}
