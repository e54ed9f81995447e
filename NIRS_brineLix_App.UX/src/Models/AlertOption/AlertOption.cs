/*
 * Defines a fixed set of alert choices as static instances that compare by identifier, ignoring
 * case. The identifier also serves as the resource key for the displayed text. TryParse maps a
 * string back to an instance by finding a public static field of that name through reflection.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Reflection;
using NIRS_brineLix_App.Extensions;
using NIRS_brineLix_App.Localization;

namespace NIRS_brineLix_App.UX.Models.AlertOption
{
    public class AlertOption : IEquatable<AlertOption>
    {
        public static readonly AlertOption Yes = new AlertOption("Yes");
        public static readonly AlertOption No = new AlertOption("No");
        public static readonly AlertOption Disable = new AlertOption("Disable");

        public string Identifier { get; }

        private AlertOption(string identifier)
        {
            Preconditions.ThrowIfStringIsNullOrWhiteSpace(identifier, nameof(identifier));

            Identifier = identifier;
        }

        public override string ToString()
        {
            // The identifier is used directly as the resource key, so each instance needs a
            // matching entry in AppResources.
            return AppResources.ResourceManager.GetString(Identifier);
        }

        public bool Equals(AlertOption other)
        {
            return other != null
                && other.Identifier.EqualsOrdinalIgnoreCase(Identifier);
        }

        public override bool Equals(object obj)
        {
            return Equals(obj as AlertOption);
        }

        public override int GetHashCode()
        {
            return Identifier.GetHashCode();
        }

        public static bool TryParse([NotNullWhen(true)] string value, [MaybeNullWhen(false)] out AlertOption result)
        {
            if (value is null)
            {
                result = null;
                return false;
            }

            // The field lookup is case-sensitive because the flags do not include IgnoreCase:
            // "Yes" finds Yes, but "yes" fails even though Equals would treat the two as equal.
            var field = typeof(AlertOption).GetField(value, BindingFlags.Public | BindingFlags.Static);
            // Public static fields of any other type are rejected, so only AlertOption instances
            // can be returned.
            if (field is null ||
                field.FieldType != typeof(AlertOption))
            {
                result = null;
                return false;
            }

            var fieldValue = field.GetValue(null);
            if (fieldValue is null)
            {
                result = null;
                return false;
            }

            result = (AlertOption)fieldValue;
            return true;
        }
    }
}
