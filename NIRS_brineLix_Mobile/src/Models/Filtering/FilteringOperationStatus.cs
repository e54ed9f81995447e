/*
 * Lifecycle states of a filtering operation, with fixed numeric values 0 through 4.
 */
namespace NIRS_brineLix_Mobile.Models.Filtering
{
    public enum FilteringOperationStatus
    {
        Created = 0,
        Started = 1,
        Finished = 2,
        Canceled = 3,
        Faulted = 4,
    }
}
