/*
 * Starts and cancels location detection, and returns the latest location asynchronously.
 */
using System.Threading.Tasks;
using NIRS_brineLix_App.Models.Geolocation;

namespace NIRS_brineLix_App.UX.Helpers.Geolocation
{
    public interface IGeolocator
    {
        void StartLocationDetection();

        void CancelLocationDetection();

        Task<NIRS_brineLix_App.Models.Geolocation.Geolocation> GetLatestLocation();
    }
}
