using NIRS_brineLix_Framework.Exceptions;
using NIRS_brineLix_Framework.Models.Measurements;
using NIRS_brineLix_Framework.Services.Info;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using System.Threading.Tasks;

namespace NIRS_brineLix_Framework.Services.Measurement
{
  public class MeasurementAdapterAuxiliaries : IMeasurementAdapterAuxiliaries
  {
    private readonly IDeviceInfoService _deviceInfoService;
  
    public static readonly byte[] IV = new byte[16];

    public MeasurementAdapterAuxiliaries(IDeviceInfoService deviceInfoService)
    {
      _deviceInfoService = deviceInfoService;
    }

    /// <summary>
    /// Decode Base64 encoded sring to byte array
    /// </summary>
    /// <param name="dataString">The data string.</param>
    /// <returns>Decoded array of type byte[]</returns>
    public byte[] DecodeBase64String(string dataString)
    {
      return Convert.FromBase64String(dataString);
    }

    /// <summary>
    /// Deserializes a byte array, containg UTF8 encoded JSONto the given type (T).
    /// </summary>
    /// <typeparam name="T"></typeparam>
    /// <param name="decodedBytes">The byte array to desrialize.</param>
    /// <returns></returns>
    public T JsonDeserializeDecodedByteArray<T>(byte[] decodedBytes)
    {
      return Newtonsoft.Json.JsonConvert.DeserializeObject<T>(Encoding.UTF8.GetString(decodedBytes));
    }

    /// <summary>
    /// Deserialize the decoded byte array using (not schema based) message packing.
    /// </summary>
    /// <param name="decodedBytes">The byte array to decode.</param>
    /// <returns></returns>
    public T MPackDeserializeDecodedByteArray<T>(byte[] decodedBytes)
    {
      var CompositeResolver = MessagePack.Resolvers.CompositeResolver.Create(MessagePack.Resolvers.ContractlessStandardResolver.Instance, MessagePack.Resolvers.PrimitiveObjectResolver.Instance);
      var options = MessagePack.MessagePackSerializerOptions.Standard.WithResolver(CompositeResolver);

      return MessagePack.MessagePackSerializer.Deserialize<T>(decodedBytes, options);
    }

    /// <summary>
    /// Decodes the decrypted byte-array.
    /// </summary>
    /// <param name="decodedByteArray">The byte array to decrypt.</param>
    /// <param name="deviceIdentifier">The Device's serial number.</param>
    /// <returns></returns>
    public async Task<byte[]> DecryptByteArray(byte[] decodedByteArray, string deviceIdentifier)
    {
      var key = await ConstructByteKey(deviceIdentifier);

      byte[] decryptedByteArray = DecryptByteArrayAes(decodedByteArray, key, IV);
      MeasurementAdapterAuxiliaries.CheckCRC16(decryptedByteArray);

      return decryptedByteArray;
    }

    /// <summary>
    /// Instanties object of type T, and calls the generic interface function to generate a measurement object.
    /// </summary>
    /// <typeparam name="T">MeasurementDataTrinamiaNirOne or MeasurementDataTrinamiaNirOnePlus.</typeparam>
    /// <param name="decryptedByteArray">The decrypted byte array.</param>
    /// <returns>MeasurementDataTrinamiaNirOne or MeasurementDataTrinamiaNirOnePlus.</returns>
    /// <exception cref="System.NotImplementedException">Conversion of decodedByteArray to {typeof(T)} not implemented.</exception>
    public T ConvertDecryptedByteArray<T>(byte[] decryptedByteArray) where T : IInitFromByteArray, new()
    {
      T result = new T();
      if (result == null)
      {
        throw new NotImplementedException($"Conversion of decodedByteArray to {typeof(T)} not implemented.");
      }
      result.InitFromByteArray(decryptedByteArray);
      return result;
    }

    /// <summary>
    /// Constructs the byte key.
    /// </summary>
    /// <param name="deviceIdentifier">The serial.</param>
    /// <returns></returns>
    public async Task<byte[]> ConstructByteKey(string deviceIdentifier)
    {
      string serial = await GetDeviceKey(deviceIdentifier);
      serial = serial + serial + serial.Substring(0, 16);
      return Enumerable.Range(0, serial.Length).Where(x => x % 2 == 0).Select(x => Convert.ToByte(serial.Substring(x, 2), 16)).ToArray();
    }

    public async Task<string> GetDeviceKey(string deviceIdentifier)
    {
      string serial = (await _deviceInfoService.GetDecryptionInformationOfDevice(deviceIdentifier)).Key;
      int wantedLength = 24;
      if (serial.Length != wantedLength)
      {
        throw new DecryptionFailedException("FRA9018_DecryptionFailedForSerial", deviceIdentifier, wantedLength);
      }
      return serial;
    }

    /// <summary>
    /// Ensure CRC16 consistency of the inout byte array.
    /// </summary>
    /// <param name="decryptedByteArray">The byte array to check.</param>
    /// <exception cref="NIRS_brineLix_Framework.Exceptions.DecryptionFailedException">FRA9019_DecryptionFailedForInconsistentChecksum</exception>
    public static void CheckCRC16(byte[] decryptedByteArray)
    {
      var offset = 0;
      var calcChksum = CalcCRC16(decryptedByteArray, offset, decryptedByteArray.Length - 2);
      var storedChksum = BitConverter.ToUInt16(decryptedByteArray, decryptedByteArray.Length - 2);
      if (calcChksum != storedChksum)
      {
        throw new DecryptionFailedException("FRA9019_DecryptionFailedForInconsistentChecksum", storedChksum, decryptedByteArray.Length);
      }
    }

    /// <summary>
    /// Calculate CRC16.
    /// </summary>
    /// <param name="decryptedByteArray">The byte array to calculate the checksum for.</param>
    /// <param name="offset">The offset.</param>
    /// <param name="length">The length.</param>
    /// <returns>
    /// Checksum of type UShort.
    /// </returns>
    private static ushort CalcCRC16(byte[] decryptedByteArray, int offset, int length)
    {
      // see https://iphonedev.wiki/index.php/CRC_checksum
      ushort crc = 0xFFFF;

      for (int i = 0; i < length; i++)
      {
        crc ^= (ushort)(decryptedByteArray[i + offset] << 8);

        for (int j = 0; j < 8; j++)
        {
          if ((crc & 0x8000) > 0)
          {
            crc = (ushort)((crc << 1) ^ 0x1021);
          }
          else
          {
            crc <<= 1;
          }
        }
      }

      return crc;
    }
  
    /// <summary>
    /// Decrypt a byte-array with AES algorithm.
    /// </summary>
    /// <param name="encryptedByteArray">The encyrpted byte-array.</param>
    /// <param name="Key">The byte-encoded key used to encrypt.</param>
    /// <param name="currIV">The initialisation vector.</param>
    /// <returns></returns>
    /// <exception cref="ArgumentNullException">
    /// encryptedByteArray
    /// or
    /// Key
    /// or
    /// IV
    /// </exception>
    public static byte[] DecryptByteArrayAes(byte[] encryptedByteArray, byte[] Key, byte[] currIV)
    {
      if (encryptedByteArray == null || encryptedByteArray.Length == 0)
      {
        throw new ArgumentNullException("encryptedByteArray");
      }
      if (Key == null || Key.Length == 0)
      {
        throw new ArgumentNullException("Key");
      }
      if (currIV == null || currIV.Length == 0)
      {
        throw new ArgumentNullException("IV");
      }

      using (var aes = Aes.Create())
      {
        aes.Key = Key;
        aes.IV = currIV;
        aes.Padding = PaddingMode.Zeros;

        var decryptor = aes.CreateDecryptor(aes.Key, aes.IV);

        using (var memoryStream = new MemoryStream(encryptedByteArray.Length))
        using (var cryptoStream = new CryptoStream(memoryStream, decryptor, CryptoStreamMode.Write))
        {
          cryptoStream.Write(encryptedByteArray, 0, encryptedByteArray.Length);
          cryptoStream.FlushFinalBlock();

          return memoryStream.ToArray();
        }
      }
    }

    /// <summary>
    /// Transforms a membery multi measurement object to a list of raw measurements using the supplied converter.
    /// </summary>
    /// <param name="multiMeasurement">The multi measurement.</param>
    /// <param name="converter">Converter function to generate the actual IRawMeasurement.</param>
    /// <returns></returns>
    /// <exception cref="NIRS_brineLix_Framework.Exceptions.MeasurementAdapterException">FRA9010_CouldNotGenerateRawMeasurement</exception>
    public async Task<List<IRawMeasurement>> TranslateToRawMeasurementList(MultiMeasurement multiMeasurement, Func<byte[], IRawMeasurement> converter)
    {
      var rawMeasurementList = new List<IRawMeasurement>();

      foreach (var encodedData in multiMeasurement.EncodedDataList)
      {
        var decodedByteArray = DecodeBase64String(encodedData);

        if (multiMeasurement.Encrypted)
        {
          decodedByteArray = await DecryptByteArray(decodedByteArray, multiMeasurement.DeviceId);
        }

        var item = converter(decodedByteArray) ?? throw new MeasurementAdapterException("FRA9010_CouldNotGenerateRawMeasurement", multiMeasurement.Id);
        rawMeasurementList.Add(item);
      }

      return rawMeasurementList;
    }
  }
}
