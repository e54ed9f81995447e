/*
 * Pairs a blob reference string with its raw bytes, passing both arguments to null checks before
 * storing them in read-only properties that never change afterwards.
 */
namespace NIRS_brineLix_App.Models.UseCase
{
    public class UseCasePicture
    {
        public UseCasePicture(string blobReference, byte[] data)
        {
            Preconditions.ThrowIfNull(blobReference, nameof(blobReference));
            Preconditions.ThrowIfNull(data, nameof(data));
            BlobReference = blobReference;
            Data = data;
        }
        
        /// <summary>
        /// The reference to the binary data.
        /// </summary>
        public string BlobReference { get; }
        public byte[] Data { get; }
    }
}
