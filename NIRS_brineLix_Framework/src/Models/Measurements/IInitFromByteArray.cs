/*
 * Lets a type fill itself from raw bytes; ConvertDecryptedByteArray requires this together with
 * new().
 */
namespace NIRS_brineLix_Framework.Models.Measurements
{
    public interface IInitFromByteArray
    {
        void InitFromByteArray(byte[] byteArray);
    }
}
