/*
 * Reads typed values out of a byte array using format strings with one character per value type,
 * where a count may precede the repeatable characters s and x. TransformNumbersInFormatString
 * first expands the string into groups. UnpackFrom then walks each group, advancing a byte
 * position by each character's size from ByteLengths, while GetTotalBytesFromFormatterString sums
 * those sizes without reading. Numbers come from BitConverter, so multi-byte values are read in
 * the machine's byte order.
 */
using System;
using System.Collections.Generic;
using System.Globalization;

namespace NIRS_brineLix_Framework.Services.Measurement.ThirdPartyMeasurementReader
{
    public static class ThirdPartyStruct
    {
        /// <summary>
        /// Byte width of each format character. A character missing here throws
        /// KeyNotFoundException when its size is looked up.
        /// </summary>
        private static readonly Dictionary<char, int> ByteLengths =
            new Dictionary<char, int>
            {
                {' ', 1},
                {'d', 8},
                {'f', 4},
                {'h', 2},
                {'H', 2},
                {'i', 4},
                {'I', 4},
                {'q', 8},
                {'Q', 8},
                {'s', 1},
                {'x', 1}
            };

        /// <summary>
        /// Runs of s characters are collected and added as one string when their group ends. With
        /// "4shh", four single-byte characters become one 4-character string, then two shorts
        /// follow, so three values come back. x bytes are skipped but still advance the position.
        /// Reading past the end of the array throws from BitConverter or the indexer.
        /// </summary>
        public static List<object> UnpackFrom(string formatString, byte[] byteCode, int initialPosition)
        {
            var currentPosition = initialPosition;
            var list = TransformNumbersInFormatString(formatString);
            var values = new List<object>();
            var content = string.Empty;
            foreach (var item in list)
            {
                for (var j = 0; j < item.Length; j++)
                {
                    var format = item[j];
                    if (format == 's')
                    {
                        content += ConvertBitToDynamic(format, byteCode, currentPosition)?.ToString();
                        if (j == item.Length - 1) values.Add(content);
                    }
                    else
                    {
                        if (format != 'x')
                        {
                            values.Add(ConvertBitToDynamic(format, byteCode, currentPosition));
                        }

                        content = string.Empty;
                    }

                    currentPosition += GetByteSizeOfDataType(format);
                }
            }

            return values;
        }

        private static int GetByteSizeOfDataType(char c)
        {
            return ByteLengths[c];
        }

        /// <summary>
        /// A digit run sets a repeat count, which applies only to s or x; any other character after
        /// digits throws ArgumentException. A new group starts when the character changes or is
        /// stackable, so "HHII" gives ["HH", "II"] and "4s2xh" gives ["ssss", "xx", "h"].
        /// </summary>
        private static List<string> TransformNumbersInFormatString(string formatString)
        {
            var previousChar = ' ';
            var multiplier = 1;
            var numberString = string.Empty;
            var result = new List<string>();
            foreach (var c in formatString.ToCharArray())
            {
                if (char.IsDigit(c))
                {
                    numberString += c;
                    previousChar = c;
                    continue;
                }

                if (numberString.Length > 0)
                {
                    if (CharIsStackable(c))
                    {
                        multiplier = Convert.ToInt32(numberString, CultureInfo.InvariantCulture);
                        numberString = string.Empty;
                    }
                    else
                    {
                        throw new ArgumentException("The character " + c + " is not stackable.");
                    }
                }

                if (c != previousChar || CharIsStackable(c)) result.Add("");

                var index = result.Count - 1;
                for (var i = 0; i < multiplier; i++)
                {
                    result[index] += c;
                }

                multiplier = 1;
                previousChar = c;
            }

            return result;
        }

        private static bool CharIsStackable(char c)
        {
            return c == 'x' || c == 's';
        }

        /// <summary>
        /// Uses the same expansion as UnpackFrom but only sums sizes. An unknown character throws
        /// KeyNotFoundException here, where UnpackFrom raises ArgumentException.
        /// </summary>
        public static int GetTotalBytesFromFormatterString(string format)
        {
            var totalBytes = 0;
            foreach (var items in TransformNumbersInFormatString(format))
            {
                for (var j = 0; j < items.Length; j++)
                {
                    var formatChar = items[j];
                    totalBytes += GetByteSizeOfDataType(formatChar);
                }
            }

            return totalBytes;
        }

        /// <summary>
        /// Each s byte becomes a char by direct byte-to-code-point conversion, and x returns an
        /// empty string. Characters outside the switch, including the space listed in ByteLengths,
        /// throw ArgumentException.
        /// </summary>
        private static object ConvertBitToDynamic(char c, byte[] byteCode, int currentPosition)
        {
            switch (c)
            {
                case 'q':
                    return BitConverter.ToInt64(byteCode, currentPosition);
                case 'Q':
                    return BitConverter.ToUInt64(byteCode, currentPosition);
                case 'h':
                    return BitConverter.ToInt16(byteCode, currentPosition);
                case 'H':
                    return BitConverter.ToUInt16(byteCode, currentPosition);
                case 's':
                    return Convert.ToChar(byteCode[currentPosition]);
                case 'd':
                    return BitConverter.ToDouble(byteCode, currentPosition);
                case 'f':
                    return BitConverter.ToSingle(byteCode, currentPosition);
                case 'i':
                    return BitConverter.ToInt32(byteCode, currentPosition);
                case 'I':
                    return BitConverter.ToUInt32(byteCode, currentPosition);
                case 'x':
                    return "";
                default:
                    throw new ArgumentException("The character " + c + " is not supported.");
            }
        }
    }
}
