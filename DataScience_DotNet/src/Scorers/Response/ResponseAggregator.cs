/*
 * Abstract processor base for steps that collapse a name-keyed map of responses into one response;
 * subclasses implement Aggregate and get their config through the base constructor.
 */
using DataScience_DotNet.Interfaces;
using DataScience_DotNet.Processors;
using DataScience_DotNet.Processors.Interfaces;
using DataScience_DotNet.Scorers.Interfaces;
using DataScience_DotNet.Scorers.v1;
using MessagePack;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;

namespace DataScience_DotNet.Scorers.Response
{
    public abstract class ResponseAggregator<TConfig, TProcessor> : Processor<TConfig, TProcessor>,
        IResponseAggregator<TConfig>, IAggregateResponses
        where TConfig : IProcessorConfig where TProcessor : IConfigurable<TConfig>, IName, new()
    {
        public ResponseAggregator() : base() { }
        public ResponseAggregator(TConfig config) : base(config) { }
        /// <summary>
        /// The parameter is named result but holds the whole map; the return is one combined
        /// response.
        /// </summary>
        public abstract ScoringResponse Aggregate(Dictionary<string, ScoringResponse> result);
    }
}
