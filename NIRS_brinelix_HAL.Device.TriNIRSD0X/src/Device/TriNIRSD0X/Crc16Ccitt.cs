/*
 * Computes a 16-bit CRC over a byte array with the polynomial 0x1021, using a 256-entry lookup
 * table that the constructor builds once per instance. The chosen start value seeds every
 * checksum, and the result can be returned as a number or as two bytes.
 */
using System;

namespace NIRS_brinelix_HAL.Device.TriNIRSD0X
{
    public enum InitialCrcValue
    {
        Zeros = 0x0000,

        NonZero1 = 0xffff,

        NonZero2 = 0x1d0f
    }

    public class Crc16Ccitt
    {
        /// <summary>
        /// 4129 is 0x1021. Each table entry is XORed with this polynomial whenever the top bit
        /// shifts out.
        /// </summary>
        private const ushort Poly = 4129;

        private readonly ushort _initialValue;

        private readonly ushort[] _table = new ushort[256];

        public Crc16Ccitt(InitialCrcValue initialValue)
        {
            _initialValue = (ushort) initialValue;
            ushort temp, a;

            // Runs eight MSB-first shift-register steps per table entry, on the index placed in
            // the high byte. Entry 1, for example, ends up as 0x1021.
            for (var i = 0; i < _table.Length; ++i)
            {
                temp = 0;
                a = (ushort) (i << 8);
                for (var j = 0; j < 8; ++j)
                {
                    if (((temp ^ a) & 0x8000) != 0)
                        temp = (ushort) ((temp << 1) ^ Poly);
                    else
                        temp <<= 1;
                    a <<= 1;
                }

                _table[i] = temp;
            }
        }

        public ushort ComputeChecksum(byte[] bytes)
        {
            var crc = _initialValue;
            // Processes one byte per step: the high byte of crc XOR the input byte picks the table
            // entry, which is XORed into crc shifted left by 8. Empty input returns the start
            // value unchanged.
            for (var i = 0; i < bytes.Length; ++i) crc = (ushort) ((crc << 8) ^ _table[(crc >> 8) ^ (0xff & bytes[i])]);
            return crc;
        }

        public byte[] ComputeChecksumBytes(byte[] bytes)
        {
            // BitConverter gives the bytes in the machine's own byte order, not a fixed order.
            return BitConverter.GetBytes(ComputeChecksum(bytes));
        }
    }
}
