/*
 * Adds local storage identity: LocalId is the LiteDB document key, and capabilities and connection
 * info are stored under fixed field names. Equality ignores all three and uses only HardwareInfo.
 */
using System;
using LiteDB;
using NIRS_brineLix_App.Models.Hardware;
using NIRS_brineLix_App.Models.Spectrometer.Status;

namespace NIRS_brineLix_App.Models.Spectrometer
{
    public abstract class KnownSpectrometer : Spectrometer, IEquatable<KnownSpectrometer>, ILocalId
    {
        /// <summary>
        /// LocalId plays no part in equality, so two records with different ids but the same
        /// HardwareInfo compare equal.
        /// </summary>
        [BsonId]
        public int LocalId { get; protected set; }

        [BsonField("HardwareCapabilities")] public abstract HardwareCapabilities HardwareCapabilities { get; protected set; }
        [BsonField("ConnectionInfo")] public abstract ConnectionInfo ConnectionInfo { get; protected set; }

        #region Equality

        public bool Equals(KnownSpectrometer other)
        {
            return base.Equals(other);
        }

        public override bool Equals(object obj)
        {
            return base.Equals(obj);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        public static bool operator ==(KnownSpectrometer left, KnownSpectrometer right)
        {
            return Equals(left, right);
        }

        public static bool operator !=(KnownSpectrometer left, KnownSpectrometer right)
        {
            return !Equals(left, right);
        }

        #endregion
    }
}
