/*
 * Minimal entity contract, an integer Id, which IMeasurement extends.
 */
namespace NIRS_brineLix_Framework.Models
{
    public interface IModel
    {
        int Id { get; set; }
    }
    
}
