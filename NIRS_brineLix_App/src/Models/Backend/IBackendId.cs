/*
 * Contract for any type exposing a read-only integer Id.
 */
namespace NIRS_brineLix_App.Models.Backend
{
    public interface IBackendId
    {
        public int Id { get; }
    }
}
