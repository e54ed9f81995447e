/*
 * Abstract processor base for steps that take a name-keyed map of responses and return a map of
 * the same shape, so such steps can be chained; subclasses implement Transform and get their
 * config through the base constructor.
 */
using DataScience_DotNet.Interfaces;
using DataScience_DotNet.Processors;
using DataScience_DotNet.Processors.Interfaces;
using DataScience_DotNet.Scorers.Interfaces;
using System.Collections.Generic;

namespace DataScience_DotNet.Scorers.Response
{
    public abstract class ResponseMapTransformer<TConfig, TProcessor> : Processor<TConfig, TProcessor>,
        IResponseMapTransformer<TConfig>, ITransformResponseMaps
        where TConfig : IProcessorConfig where TProcessor : IConfigurable<TConfig>, IName, new()
    {
        public ResponseMapTransformer() : base() { }
        public ResponseMapTransformer(TConfig config) : base(config) { }
        public abstract Dictionary<string, ScoringResponse> Transform(Dictionary<string, ScoringResponse> result);
    }
}
