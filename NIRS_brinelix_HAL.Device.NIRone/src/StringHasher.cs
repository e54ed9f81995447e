/// <summary>
/// Computes an FNV-1a-style 32-bit hash over a string's UTF-16 characters, and returns 0 for null.
/// </summary>
internal static class StringHasher
{
    internal static uint ComputeStringHash(string s)
    {
        uint hash = 0u;
        if (s != null)
        {
            hash = 2166136261u;
            for (int i = 0; i < s.Length; i++)
            {
                hash = ((s[i] ^ hash) * 16777619);
            }
        }

        return hash;
    }
}
