/*
 * Base for predefined metadata whose value is a reference type, tied to an IDataType<T>. The
 * constructor hands the base the type's identifier string and the value converted to an
 * invariant-culture string, so the base holds only text. The stored data type then serves the
 * validation and localization hooks, each routed through the shared DataMetadata helpers, and
 * takes part in equality and hashing.
 */
using NIRS_brineLix_App.Models.DisplayTemplate.DataTypes;
using System;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;

namespace NIRS_brineLix_App.Models.Metadata.Predefined
{
    public abstract class ClassDataMetadata<T>
        : PredefinedMetadata, IEquatable<ClassDataMetadata<T>> where T : class
    {
        /// <summary>
        /// Kept after construction because the base stores only strings, and every validate and
        /// localize hook needs it to read them.
        /// </summary>
        private readonly IDataType<T> _dataType;

        protected ClassDataMetadata(IDataType<T> dataType, string key, string displayName, string unit, T value, bool isOptional) :
            base(key, dataType.GetIdentifierString(), displayName, unit, dataType.ToNullableString(value, CultureInfo.InvariantCulture), isOptional)
        {
            Preconditions.ThrowIfNull(dataType, nameof(dataType));

            _dataType = dataType;
        }

        /// <summary>
        /// A value supplied at construction fixes the entry; a null Value leaves it open for input.
        /// </summary>
        public override bool IsReadOnly => Value != null;

        protected override bool ValidateInvariantInternal(string invariant)
        {
            return DataMetadata.ValidateInvariant(_dataType, invariant);
        }

        protected override bool ValidateLocalizedInternal(string localized, CultureInfo cultureInfo, [MaybeNullWhen(false)] out string invariant)
        {
            return DataMetadata.ValidateLocalized(_dataType, localized, cultureInfo, out invariant);
        }

        protected override bool TryLocalizeInternal(string invariant, CultureInfo cultureInfo, [MaybeNullWhen(false)] out string localized)
        {
            return DataMetadata.TryLocalize(_dataType, invariant, cultureInfo, out localized);
        }

        public bool Equals(ClassDataMetadata<T> other)
        {
            return base.Equals(other) && _dataType.Equals(other._dataType);
        }

        public override bool Equals(object obj)
        {
            return Equals(obj as ClassDataMetadata<T>);
        }

        public override int GetHashCode()
        {
            return HashCode.Combine(base.GetHashCode(), _dataType.GetHashCode());
        }
    }
}
