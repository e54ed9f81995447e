/*
 * Binds the struct-valued predefined metadata base to BoolType.Instance for an optional boolean;
 * validation and localization come from the base, and equality adds no fields beyond it.
 */
using NIRS_brineLix_App.Models.DisplayTemplate.DataTypes;
using System;

namespace NIRS_brineLix_App.Models.Metadata.Predefined
{
    public class BoolMetadata
        : StructDataMetadata<bool>, IEquatable<BoolMetadata>
    {
        public BoolMetadata(string key, string displayName, string unit, bool? value, bool isOptional) :
            base(BoolType.Instance, key, displayName, unit, value, isOptional) { }

        public bool Equals(BoolMetadata other)
        {
            return base.Equals(other);
        }

        /// <summary>
        /// Only another BoolMetadata can match here, and the base comparison then decides.
        /// </summary>
        public override bool Equals(object obj)
        {
            return Equals(obj as BoolMetadata);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
    }
}
