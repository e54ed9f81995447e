/*
 * Handle to a running spectrometer search, which can only be cancelled.
 */
namespace NIRS_brineLix_App.Models.Spectrometer.Search
{
    public interface ISpectrometerSearch
    {
        void Cancel();
    }
}
