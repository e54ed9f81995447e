/*
 * Shared NIRone protocol constants and conversions between hex text, character codes, numbers and
 * Base64-encoded JSON, used by the message and device classes.
 */
using Newtonsoft.Json;
using System;
using System.Text;

namespace NIRS_brinelix_HAL.Device.NIRone
{
    public static class NirOneHelper
    {

        public enum MeasurementType
        {
            SpectraMeasurement,
            RefCalMeasurement,
            RefCalExtendedMeasurement,
            OpenPortCalMeasurement
        }

        /// <summary>
        /// MessageBuilder compares this against a lowercased frame, so frames may also start with
        /// "AB".
        /// </summary>
        public const string StartByte = "ab";
        public const string StopByte = "bb";
        public const int PayloadAdditionalBytes = 4;
        public const int PayloadStartIndex = 14;
        public const string CrcByte = "0000";

        /// <summary>
        /// Reverses the order of two-character pairs, so "12345678" becomes "78563412".
        /// </summary>
        public static string ToLittleEndian(string num)
        {
            StringBuilder builder = new StringBuilder(num.Length);
            for (int i = num.Length - 1; i > 0; i -= 2)
            {
                builder.Append(num.Substring(i - 1, 2));
            }

            return builder.ToString();
        }

        /// <summary>
        /// Puts each character's code into a byte, last character first, and reads the four bytes
        /// as a uint in platform byte order. On a little-endian machine "AB" gives 65 * 256 + 66 =
        /// 16706. Inputs longer than four characters return 0, and a character with a code above
        /// 255 makes Convert.ToByte throw.
        /// </summary>
        public static uint CastToUInt32(string input)
        {
            if (input.Length <= 4)
            {
                byte[] byteArray = new byte[4];
                char[] charArray = input.ToCharArray();
                for (int i = 0; i < charArray.Length; i++)
                {
                    byteArray[i] = Convert.ToByte(charArray[charArray.Length - 1 - i]);
                }
                return BitConverter.ToUInt32(byteArray, 0);
            }
            return 0;
        }

        /// <summary>
        /// Characters outside ASCII become '?' in the encoded JSON.
        /// </summary>
        public static string ObjectToBase64(object data)
        {
            string jsonStr = JsonConvert.SerializeObject(data);
            byte[] jsonBytes = Encoding.ASCII.GetBytes(jsonStr);
            return Convert.ToBase64String(jsonBytes);
        }

        /// <summary>
        /// Odd-length input yields an empty array rather than an error. Each pair is parsed as one
        /// byte, so "0aff" gives 0x0A and 0xFF, and a pair that is not hex throws a
        /// FormatException.
        /// </summary>
        public static byte[] ConvertHexStringToByteArray(string hexString)
        {
            if (hexString.Length % 2 != 0)
            {
                return new byte[0];
            }

            byte[] data = new byte[hexString.Length / 2];
            for (int index = 0; index < data.Length; index++)
            {
                string byteValue = hexString.Substring(index * 2, 2);
                data[index] = Byte.Parse(byteValue, System.Globalization.NumberStyles.HexNumber, System.Globalization.CultureInfo.InvariantCulture);
            }

            return data;
        }
    }
}
