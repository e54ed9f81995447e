namespace System.Runtime.CompilerServices
{
    /// <summary>
    /// Lets the compiler emit init accessors on netstandard2.1.
    /// </summary>
    internal static class IsExternalInit
    {
    }
}
