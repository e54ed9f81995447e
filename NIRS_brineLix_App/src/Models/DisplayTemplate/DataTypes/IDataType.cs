/*
 * Typed value handling for one display data type: parsing and localizing strings for a culture,
 * casting objects, formatting back to text, and comparing values.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;

namespace NIRS_brineLix_App.Models.DisplayTemplate.DataTypes
{
    public interface IDataType<T> : IEquatable<IDataType<T>>, IComparer<T>
    {
        DataTypeIdentifier Identifier { get; }

        bool TryLocalize(
            string invariant,
            CultureInfo cultureInfo,
            [MaybeNullWhen(false)] out string localized
        );

        /// <summary>
        /// By the nullability attributes, value is non-null whenever true is returned, and result
        /// may be default when false is returned.
        /// </summary>
        bool TryParse(
            [NotNullWhen(true)] string value,
            CultureInfo cultureInfo,
            [MaybeNullWhen(false)] out T result
        );

        bool TryCast(
            [NotNullWhen(true)] object value,
            [MaybeNullWhen(false)] out T result
        );

        string ToString(
            T value,
            CultureInfo cultureInfo
        );
    }
}
