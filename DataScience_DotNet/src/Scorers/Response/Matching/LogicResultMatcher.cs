/*
 * Defines a result matcher that evaluates a list of nested result matchers and combines their
 * outcomes with And, Or or Not. Setup selects the combining function from the config's Operator,
 * and Matches passes the config's Terms and the result to it.
 */
using DataScience_DotNet.Scorers.Interfaces;
using DataScience_DotNet.Processors;
using DataScience_DotNet.Processors.Interfaces;
using DataScience_DotNet.Scorers.Response.Matching.Logic;
using MessagePack;
using System.Collections.Generic;

namespace DataScience_DotNet.Scorers.Response.Matching
{
    [MessagePackObject(keyAsPropertyName: true)]
    public class LogicResultMatcherConfig : ProcessorConfig
    {
        public List<IResultMatcher<IProcessorConfig>> Terms { get; init; }
        public Operator Operator { get; init; }

        public override int GetHashCode()
        {
            // XOR of each term's hash makes the value independent of term order, so the same terms
            // in a different order hash alike and the Equals overloads treat such configs as
            // equal.
            int hash = Operator.GetHashCode();
            foreach (var term in Terms)
            {
                hash ^= term.GetHashCode();
            }
            return hash;
        }

        public bool Equals(LogicResultMatcherConfig other)
        {
            return other != null && GetHashCode() == other.GetHashCode();
        }

        public override bool Equals(ProcessorConfig other)
        {
            if (other == null) return false;
            return other is LogicResultMatcherConfig logicConfig &&
                   Equals(logicConfig);
        }
    }

    public class LogicResultMatcher : ResultMatcher<LogicResultMatcherConfig, LogicResultMatcher>
    {
        private System.Func<IEnumerable<IMatch<ScoringResult>>, ScoringResult, bool> Apply;
        private static Dictionary<Operator, System.Func<IEnumerable<IMatch<ScoringResult>>, ScoringResult, bool>> ApplyFunc = new()
        {
            {  Operator.And, ApplyOperator<ScoringResult>.And },
            {  Operator.Or, ApplyOperator<ScoringResult>.Or },
            {  Operator.Not, ApplyOperator<ScoringResult>.Not }
        };

        public LogicResultMatcher() { }
        public LogicResultMatcher(LogicResultMatcherConfig config) : base(config) { }

        protected override void Setup()
        {
            // Matches relies on Apply being set here; the lookup throws KeyNotFoundException for
            // an Operator without an entry in ApplyFunc.
            Apply = ApplyFunc[Config.Operator];
        }

        public override bool Matches(ScoringResult result)
        {
            // A null result is rejected before any term runs, so the terms never receive null.
            if (result == null) return false;
            return Apply(Config.Terms, result);
        }
    }
}
