/*
 * Declares DoesNotReturn for nullable analysis; methods marked with it never return normally.
 */
namespace System.Diagnostics.CodeAnalysis
{
    [AttributeUsage(AttributeTargets.Method, Inherited = false)]
    internal sealed class DoesNotReturnAttribute : Attribute
    {
    }
}
