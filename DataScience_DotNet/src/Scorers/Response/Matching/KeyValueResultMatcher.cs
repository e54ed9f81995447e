/*
 * Matches a single ScoringResult by the value it holds under a configured key, using either exact
 * equality or a does-not-contain test chosen by the config's Type. Setup looks the test up once in
 * a static table, and Matches calls it on each result.
 */
using DataScience_DotNet.Processors;
using MessagePack;
using System;
using System.Collections.Generic;

namespace DataScience_DotNet.Scorers.Response.Matching
{
    [MessagePackObject(keyAsPropertyName: true)]
    public class KeyValueResultMatcherConfig : ProcessorConfig
    {
        public string Key;
        public string Value;
        public KeyValueMatchType Type;

        public override int GetHashCode()
        {
            // Both Equals overloads compare these tuple hash codes, so two configs count as equal
            // when their Key, Value and Type hash alike.
            return (Key, Value, Type).GetHashCode();
        }

        public bool Equals(KeyValueResultMatcherConfig other)
        {
            return other != null && GetHashCode() == other.GetHashCode();
        }

        public override bool Equals(ProcessorConfig other)
        {
            if (other == null) return false;
            return other is KeyValueResultMatcherConfig keyValueConfig &&
                   Equals(keyValueConfig);
        }
    }

    public class KeyValueResultMatcher : ResultMatcher<KeyValueResultMatcherConfig, KeyValueResultMatcher>
    {
        private KeyValueMatchType _Type;
        private static Dictionary<KeyValueMatchType, Func<ScoringResult, string, string, bool>> Matcher = new()
        {
            { KeyValueMatchType.Equal, EqualMatch.Match },
            { KeyValueMatchType.DoesNotContain, DoesNotContainMatch.Match }
        };
        private Func<ScoringResult, string, string, bool> _Match;

        public KeyValueResultMatcher() { }
        public KeyValueResultMatcher(KeyValueResultMatcherConfig config) : base(config) { }

        private string Key => Config.Key;
        private string Value => Config.Value;

        protected override void Setup()
        {
            // Type must be one of the two keys in Matcher; any other value makes this lookup throw
            // KeyNotFoundException. Matches depends on _Match being assigned here.
            _Match = Matcher[Config.Type];
        }

        public override bool Matches(ScoringResult result)
        {
            if (result == null) return false;
            return _Match(result, Key, Value);
        }
    }
}
