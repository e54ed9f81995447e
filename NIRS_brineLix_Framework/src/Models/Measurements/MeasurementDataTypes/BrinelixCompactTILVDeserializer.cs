/*
 * Splits a byte list into compact TILV records, each a 2-byte header packing a 5-bit type, 6-bit
 * id and 5-bit length, followed by that many payload bytes. Records are read back to back until an
 * end-marker type, a truncated record or the end of data.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace NIRS_brineLix_Framework.Models.Measurements.MeasurementDataTypes
{
    public static class BrinelixCompactTILVDeserializer
    {
        #region TILV

        /// <summary>
        ///  Size of TIL (without value) in byte (2 byte)
        /// </summary>
        private const int TIL_SIZE = 2;
        private static readonly int[] _multiplyDeBruijnBitPosition =
        {
            0, 1, 28, 2, 29, 14, 24, 3, 30, 22, 20, 15, 25, 17, 4, 8, 31, 27, 13, 23, 21, 19,
            16, 7, 26, 12, 18, 6, 11, 5, 10, 9
        };
        private const int _deBruijn32 = 0x077CB531;

        #endregion TILV

        public static List<BrinelixTILV> Deserialize(List<Byte> data)
        {
            List<BrinelixTILV> results = new List<BrinelixTILV>();
            // Two bytes or fewer return an empty list, so a lone header is never decoded.
            if (data == null || data.Count <= TIL_SIZE)
            {
                return results;
            }
         
            for (int i = 0; i < data.Count; )
            {
                // 2 byte Header (TILV)
                if (i + TIL_SIZE > data.Count) { break; }
                var bitfield = BitConverter.ToUInt16(data.ToArray(), i);
                // The shift is the mask's trailing zero count: 0x7E0 has 5, so id = (bitfield &
                // 0x7E0) >> 5, from 0 to 63; length shifts by 11, so a payload holds at most 31
                // bytes.
                int type = GetMaskedNumber(bitfield, 0x1F); // 0000000000011111
                int id = GetMaskedNumber(bitfield, 0x7E0); // 0000011111100000
                int len = GetMaskedNumber(bitfield, 0xF800); // 1111100000000000
               
                // check if we are not at the end of TILV!
                if (type == (int)BrinelixTILV.TYPE.End_Marker || i + TIL_SIZE + len > data.Count) { break; }
                
                var payload = data.Skip(i + TIL_SIZE).Take(len).ToArray(); // skip 2 bytes for header
                var tilv = new BrinelixTILV(type, id, len, payload);
                results.Add(tilv);
                // A record with length 0 still advances by the 2 header bytes, so the loop always
                // makes progress.
                i = i + TIL_SIZE + len;
            }           
            return results;
        }

        private static int GetMaskedNumber(UInt16 bitfield, UInt16 mask)
        {
            return (bitfield & mask) >> (TrailingZeroCount(mask));
        }
        private static int TrailingZeroCount(UInt16 v)
        {
            if (v == 0) { return 16; }
            // v & -v isolates the lowest set bit; multiplying by the de Bruijn constant puts a
            // distinct pattern in the top 5 bits, which index the position table.
            uint pos = (uint)((v & -v) * _deBruijn32) >> 27;
            return _multiplyDeBruijnBitPosition[pos];
        }
    }
}
