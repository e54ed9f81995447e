/*
 * Finds the public static field behind an enum value by its name, so attributes placed on enum
 * members can be read.
 */
using System;
using System.Reflection;

namespace NIRS_brineLix_App.Extensions
{
    public static class EnumExtensions
    {
        public static BindingFlags PublicStatic => BindingFlags.Public | BindingFlags.Static;

        public static FieldInfo GetFieldInfo<TEnum>(this TEnum @this)
            where TEnum : Enum
        {
            _ = Preconditions.ThrowIfNull(@this, nameof(@this));

            // Values with no field of that name, such as flag combinations or undefined numbers,
            // give null here and below.
            return @this.GetType().GetField(@this.ToString(), PublicStatic);
        }

        public static TAttribute GetCustomAttribute<TEnum, TAttribute>(this TEnum @this)
            where TEnum : Enum
            where TAttribute : Attribute
        {
            FieldInfo fieldInfo = @this.GetType().GetField(@this.ToString(), PublicStatic);
            return fieldInfo?.GetCustomAttribute<TAttribute>();
        }
    }
}
