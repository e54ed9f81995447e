/*
 * A shared contract for helpers that can drop cached data; the bundle helper, the metadata manager
 * and the scorer provider extend it.
 */
namespace NIRS_brineLix_App.UX.Helpers
{
    public interface ICache
    {
        void ClearCache();
    }
}
