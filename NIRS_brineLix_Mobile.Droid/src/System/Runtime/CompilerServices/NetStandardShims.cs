using System;
using System.Diagnostics.CodeAnalysis;


#if !NET5_0_OR_GREATER
namespace System.Runtime.CompilerServices
{
    [SuppressMessage("", "RCS1046")]
    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Event | AttributeTargets.ReturnValue | AttributeTargets.GenericParameter | AttributeTargets.Parameter | AttributeTargets.Field | AttributeTargets.Property, AllowMultiple = false, Inherited = false)]
    sealed class NullableAttribute : Attribute
    {
        public NullableAttribute(byte flag) { }

        public NullableAttribute(byte[] flags) { }
    }
}

namespace System.Diagnostics.CodeAnalysis
{
    [SuppressMessage("", "RCS1046")]
    [AttributeUsage(AttributeTargets.Method | AttributeTargets.Property, Inherited = false, AllowMultiple = true)]
    sealed class MemberNotNullAttribute : Attribute
    {
        public MemberNotNullAttribute(string member)
        {
            Members = new[] { member };
        }

        public MemberNotNullAttribute(params string[] members)
        {
            Members = members;
        }

        public string[] Members { get; }
    }

    [AttributeUsage(AttributeTargets.Method | AttributeTargets.Property, Inherited = false, AllowMultiple = true)]
    sealed class MemberNotNullWhenAttribute : Attribute
    {
        public MemberNotNullWhenAttribute(bool returnValue, string member)
        {
            ReturnValue = returnValue;
            Members = new[] { member };
        }

        public MemberNotNullWhenAttribute(bool returnValue, params string[] members)
        {
            ReturnValue = returnValue;
            Members = members;
        }

        public bool ReturnValue { get; }

        public string[] Members { get; }
    }
}
#endif

#if !NET7_0_OR_GREATER
namespace Microsoft.CodeAnalysis
{
    sealed class EmbeddedAttribute : Attribute
    {
        public EmbeddedAttribute()
        {
        }
    }
}
#endif
