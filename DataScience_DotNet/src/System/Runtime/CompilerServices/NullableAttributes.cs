/*
 * Defines internal attributes that record nullability as bytes, per target in NullableFlags and
 * per scope in Flag; neither can be applied twice or inherited.
 */
namespace System.Runtime.CompilerServices
{
    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Property | AttributeTargets.Field | AttributeTargets.Event | AttributeTargets.Parameter | AttributeTargets.ReturnValue | AttributeTargets.GenericParameter, AllowMultiple = false, Inherited = false)]
    internal sealed partial class NullableAttribute : Attribute
    {
        /// <summary>
        /// Wraps the single byte in a one-element array, so NullableFlags is an array with either
        /// constructor.
        /// </summary>
        public NullableAttribute(byte a) => NullableFlags = new byte[1] { a };
        /// <summary>
        /// Stores the caller's array reference as given.
        /// </summary>
        public NullableAttribute(byte[] a) => NullableFlags = a;
    }
    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Struct | AttributeTargets.Method | AttributeTargets.Interface | AttributeTargets.Delegate, AllowMultiple = false, Inherited = false)]
    internal sealed partial class NullableContextAttribute : Attribute
    {
        public NullableContextAttribute(byte a) { Flag = a; }
    }
}
