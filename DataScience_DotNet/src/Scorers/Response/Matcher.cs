/*
 * Declares three abstract processor bases that each answer a yes/no question: about one response,
 * about a name-keyed map of responses, or about a single result. Each only passes its optional
 * config to Processor and leaves Matches to subclasses, so a concrete matcher supplies its own
 * config type and names itself as TProcessor.
 */
using DataScience_DotNet.Interfaces;
using DataScience_DotNet.Processors;
using DataScience_DotNet.Processors.Interfaces;
using DataScience_DotNet.Scorers.Interfaces;
using System.Collections.Generic;

namespace DataScience_DotNet.Scorers.Response
{
    public abstract class ResponseMatcher<TConfig, TProcessor> : Processor<TConfig, TProcessor>,
        IResponseMatcher<TConfig>,
        IMatchResponses
        where TConfig : IProcessorConfig where TProcessor : IConfigurable<TConfig>, IName, new()
    {
        public ResponseMatcher() : base() { }
        public ResponseMatcher(TConfig config) : base(config) { }
        public abstract bool Matches(ScoringResponse response);
    }

    public abstract class ResponseMapMatcher<TConfig, TProcessor> : Processor<TConfig, TProcessor>,
        IResponseMapMatcher<TConfig>, IMatchResponseMaps
        where TConfig : IProcessorConfig where TProcessor : IConfigurable<TConfig>, IName, new()
    {
        public ResponseMapMatcher() : base() { }
        public ResponseMapMatcher(TConfig config) : base(config) { }
        /// <summary>
        /// Receives the whole name-keyed map, so a subclass can decide from several responses at
        /// once.
        /// </summary>
        public abstract bool Matches(Dictionary<string, ScoringResponse> responses);
    }
    
    public abstract class ResultMatcher<TConfig, TProcessor> : Processor<TConfig, TProcessor>,
        IResultMatcher<TConfig>, IMatchResults
        where TConfig : IProcessorConfig where TProcessor : IConfigurable<TConfig>, IName, new()
    {
        public ResultMatcher() : base() { }
        public ResultMatcher(TConfig config) : base(config) { }
        public abstract bool Matches(ScoringResult result);
    }
}
