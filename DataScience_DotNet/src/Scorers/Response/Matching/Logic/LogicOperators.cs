/*
 * Combines boolean matchers with And, Or and Not over a sequence of terms, and builds
 * LogicResultMatcher instances whose config carries such a term list and operator.
 */
using DataScience_DotNet.Processors.Interfaces;
using DataScience_DotNet.Scorers.Interfaces;
using System.Collections.Generic;
using System.Linq;

namespace DataScience_DotNet.Scorers.Response.Matching.Logic
{
    public static class ApplyOperator<T>
    {
        public static bool And(IEnumerable<IMatch<T>> terms, T obj)
        {
            // Once soFar is false, && skips the remaining Matches calls; an empty term list yields
            // true.
            return terms.Aggregate(true, (bool soFar, IMatch<T> term) => soFar && term.Matches(obj));
        }

        public static bool Or(IEnumerable<IMatch<T>> terms, T obj)
        {
            // An empty term list yields false; after the first match, later terms are not
            // evaluated.
            return terms.Aggregate(false, (bool soFar, IMatch<T> term) => soFar || term.Matches(obj));
        }

        public static bool Not(IEnumerable<IMatch<T>> terms, T obj)
        {
            // Not is true only when no term matches: for terms giving [false, false] it returns
            // true, for [false, true] it returns false.
            return terms.Aggregate(true, (bool soFar, IMatch<T> term) => soFar && !term.Matches(obj));
        }
    }

    public static class LogicResultMatcherFactory
    {
        public static LogicResultMatcher And(IEnumerable<IResultMatcher<IProcessorConfig>> matchers)
        {
            return new(new() { Terms = matchers.ToList(), Operator = Operator.And });
        }
        
        public static LogicResultMatcher Or(IEnumerable<IResultMatcher<IProcessorConfig>> matchers)
        {
            return new(new() { Terms = matchers.ToList(), Operator = Operator.Or });
        }

        public static LogicResultMatcher Not(IEnumerable<IResultMatcher<IProcessorConfig>> matchers)
        {
            return new(new() { Terms = matchers.ToList(), Operator = Operator.Not });
        }
    }
}
