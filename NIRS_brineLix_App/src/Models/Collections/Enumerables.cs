using System;
using System.Collections.Generic;
using System.Linq;

namespace NIRS_brineLix_App.Models.Collections
{
    /// <summary>
    /// Element-wise equality and hash codes for sequences, treating two nulls as equal.
    /// </summary>
    public static class Enumerables
    {
        public static bool Equals<T>(IEnumerable<T>? first, IEnumerable<T>? second)
        {
            if (ReferenceEquals(first, second))
                return true;
            if (first is null || second is null)
                return false;
            return first.SequenceEqual(second);
        }

        public static int GetHashCode<T>(IEnumerable<T>? values)
        {
            if (values is null)
                return 0;
            var hashCode = new HashCode();
            foreach (var value in values)
                hashCode.Add(value);
            return hashCode.ToHashCode();
        }
    }
}
