/*
 * Base type whose identity is its HardwareInfo alone. Equality, hash code and text form all come
 * from that one property, which is stored under a fixed LiteDB field name.
 */
using System;
using LiteDB;
using NIRS_brineLix_App.Models.Hardware;

namespace NIRS_brineLix_App.Models.Spectrometer
{
    public abstract class Spectrometer : IEquatable<Spectrometer>
    {
        [BsonField("HardwareInfo")] public abstract HardwareInfo HardwareInfo { get; protected set; }

        #region Equality

        public bool Equals(Spectrometer other)
        {
            // Null never equals anything. Otherwise the result is whatever HardwareInfo's ==
            // operator returns.
            return other != null && HardwareInfo == other.HardwareInfo;
        }

        public override bool Equals(object obj)
        {
            return Equals(obj as Spectrometer);
        }

        public override int GetHashCode()
        {
            // HardwareInfo must be set before hashing. Reassigning it, as Initialize does, changes
            // the hash.
            return HardwareInfo.GetHashCode();
        }

        #endregion

        public override string ToString()
        {
            return HardwareInfo.ToString();
        }

        public static bool operator ==(Spectrometer left, Spectrometer right)
        {
            return Equals(left, right);
        }

        public static bool operator !=(Spectrometer left, Spectrometer right)
        {
            return !Equals(left, right);
        }
    }
}
