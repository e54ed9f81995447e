/*
 * Binds the struct-valued predefined metadata base to IntType.Instance for an optional int; the
 * base makes the entry read-only once Value holds a string.
 */
using NIRS_brineLix_App.Models.DisplayTemplate.DataTypes;
using System;

namespace NIRS_brineLix_App.Models.Metadata.Predefined
{
    public class IntMetadata
        : StructDataMetadata<int>, IEquatable<IntMetadata>
    {
        public IntMetadata(string key, string displayName, string unit, int? value, bool isOptional) :
            base(IntType.Instance, key, displayName, unit, value, isOptional) { }

        public bool Equals(IntMetadata other)
        {
            return base.Equals(other);
        }

        /// <summary>
        /// Objects not of type IntMetadata compare unequal; the base decides the rest.
        /// </summary>
        public override bool Equals(object obj)
        {
            return Equals(obj as IntMetadata);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
    }
}
