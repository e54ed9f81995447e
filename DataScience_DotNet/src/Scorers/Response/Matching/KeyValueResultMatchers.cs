/*
 * Comparison functions that KeyValueResultMatcher picks by match type: the value under key equals
 * value, or the value under key does not contain value as a substring.
 */
namespace DataScience_DotNet.Scorers.Response.Matching
{
    internal static class EqualMatch
    {
        public static bool Match(ScoringResult result, string key, string value)
        {
            return result.GetValue(key) == value;
        }
    }

    internal static class DoesNotContainMatch
    {
        public static bool Match(ScoringResult result, string key, string value)
        {
            return !result.GetValue(key).Contains(value);
        }
    }
}
