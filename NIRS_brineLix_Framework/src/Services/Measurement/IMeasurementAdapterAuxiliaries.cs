/*
 * Helpers that turn encoded measurement data into objects: Base64 decoding, async decryption per
 * device, and JSON, MPack or IInitFromByteArray conversion of bytes. TranslateToRawMeasurementList
 * maps a MultiMeasurement to raw measurements through a byte converter that the caller supplies.
 */
using NIRS_brineLix_Framework.Models.Measurements;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace NIRS_brineLix_Framework.Services.Measurement
{
    public interface IMeasurementAdapterAuxiliaries
    {
        Task<byte[]> DecryptByteArray(byte[] decodedByteArray, string deviceIdenitifier);
        byte[] DecodeBase64String(string dataString);
        T JsonDeserializeDecodedByteArray<T>(byte[] decodedBytes);
        T ConvertDecryptedByteArray<T>(byte[] decryptedByteArray) where T : IInitFromByteArray, new();
        T MPackDeserializeDecodedByteArray<T>(byte[] decodedBytes);
        Task<List<IRawMeasurement>> TranslateToRawMeasurementList(MultiMeasurement multiMeasurement, Func<byte[], IRawMeasurement> converter);
    }
}
