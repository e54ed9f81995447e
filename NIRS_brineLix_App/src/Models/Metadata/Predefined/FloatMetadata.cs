/*
 * Binds the struct-valued predefined metadata base to FloatType.Instance, so a double value is
 * stored as an invariant-culture string and checked through that data type.
 */
using NIRS_brineLix_App.Models.DisplayTemplate.DataTypes;
using System;

namespace NIRS_brineLix_App.Models.Metadata.Predefined
{
    public class FloatMetadata
        : StructDataMetadata<double>, IEquatable<FloatMetadata>
    {
        public FloatMetadata(string key, string displayName, string unit, double? value, bool isOptional) :
            base(FloatType.Instance, key, displayName, unit, value, isOptional) { }

        public bool Equals(FloatMetadata other)
        {
            return base.Equals(other);
        }

        /// <summary>
        /// Objects not of type FloatMetadata compare unequal; equality and hashing otherwise come
        /// from the base.
        /// </summary>
        public override bool Equals(object obj)
        {
            return Equals(obj as FloatMetadata);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
    }
}
