// Stand-in for Android.Runtime.GeneratedEnumAttribute (Mono.Android): marks a parameter bound from a Java int
// constant.
using System;

namespace Android.Runtime
{
    [AttributeUsage(AttributeTargets.Parameter | AttributeTargets.ReturnValue)]
    public sealed class GeneratedEnumAttribute : Attribute
    {
    }
}
