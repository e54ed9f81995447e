/*
 * One reassembled NIRone message, holding the raw chunks from MessageBuilder, the announced
 * payload length and message ID, and the joined hex Content. Its helpers decode Content as ASCII,
 * an unsigned number, floats or plain hex.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;

namespace NIRS_brinelix_HAL.Device.NIRone
{
    public class NirOneMessage
    {
        public Dictionary<int, String> BtBuffer { get; set; }
        public int PayloadLength { get; set; }
        public string MessageID { get; set; }
        public string Content { get; set; }

        public NirOneMessage()
        {
            BtBuffer = new Dictionary<int, String>();
            PayloadLength = 0;
            MessageID = string.Empty;
            Content = string.Empty;
        }

        /// <summary>
        /// Each hex pair becomes one character, so "4869" gives "Hi". Null or odd-length content
        /// returns an empty string.
        /// </summary>
        public string ToASCII()
        {
            if (Content == null || (Content.Length & 1) == 1)
            {
                return "";
            }

            StringBuilder sOutput = new StringBuilder();

            for (int i = 0; i < Content.Length; i += 2)
            {
                string hexChar = Content.Substring(i, 2);
                sOutput.Append((char)Convert.ToByte(hexChar, 16));
            }

            return sOutput.ToString();
        }

        /// <summary>
        /// Content is read as one big-endian hex number, so "0000012C" gives 300. Content longer
        /// than eight digits or of odd length returns uint.MaxValue.
        /// </summary>
        public uint ToUInt()
        {
            if (Content.Length <= 8 && (Content.Length & 1) == 0)
            {

                return uint.Parse(Content, NumberStyles.HexNumber);
            }

            return uint.MaxValue;
        }

        /// <summary>
        /// The bytes are copied straight into floats, so each group of four bytes is read in
        /// platform byte order. For example, 16 hex characters give 8 bytes and two floats.
        /// </summary>
        public float[] ToFloat()
        {
            byte[] bytes = NirOneHelper.ConvertHexStringToByteArray(Content);

            // Input should be byte array, 2 character represent one byte.
            // Output should be float array, one float represent 4 bytes
            int byteLength = Content.Length >> 1;
            var singleLength = byteLength / 4;
            var floatArray = new float[singleLength];
            Buffer.BlockCopy(bytes, 0, floatArray, 0, byteLength);

            return floatArray;
        }

        public string ToHexString()
        {
            return Content;
        }
    }
}
