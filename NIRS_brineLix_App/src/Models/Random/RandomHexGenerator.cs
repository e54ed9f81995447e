/*
 * Builds a random lowercase hexadecimal string of the requested length from one shared
 * System.Random.
 */
using System;
using System.Linq;

namespace NIRS_brineLix_App.Models.Random
{
    using Random = System.Random;
    public class RandomHexGenerator
    {
        private static readonly Random s_random = new();

        public String GetRandomHexNumber(Int32 digits)
        {
            Preconditions.ThrowIfIntIsNegative(digits, nameof(digits));

            // Each byte gives two hex digits, so digits / 2 bytes are drawn, and an odd count adds
            // one more digit from Next(16). Example: 5 draws 2 bytes, giving four digits, plus one
            // extra digit; 0 returns an empty string.
            Byte[] buffer = new Byte[digits / 2];
            s_random.NextBytes(buffer);
            String result = String.Concat(buffer.Select(x => x.ToString("x2")).ToArray());
            if (digits % 2 == 0)
            {
                return result;
            }
            return result + s_random.Next(16).ToString("x");
        }
    }
}
