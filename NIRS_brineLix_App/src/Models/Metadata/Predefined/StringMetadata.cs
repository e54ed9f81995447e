/*
 * A predefined metadata entry holding free text, built on ClassDataMetadata with the shared string
 * data type. Its equality and hashing add nothing beyond the base class.
 */
namespace NIRS_brineLix_App.Models.Metadata.Predefined
{
    using System;
    using Models.DisplayTemplate.DataTypes;

    public class StringMetadata : ClassDataMetadata<string>, IEquatable<StringMetadata>
    {
        public StringMetadata(string key, string displayName, string unit, string value, bool isOptional) :
            base(StringType.Instance, key, displayName, unit, value, isOptional)
        { }

        public bool Equals(StringMetadata? other) => base.Equals(other);

        public override bool Equals(object? obj) => Equals(obj as StringMetadata);

        public override int GetHashCode() => base.GetHashCode();
    }
}
