/*
 * Marks classifiers with two classes; it adds no behavior and only forwards the parameterless and
 * config constructors to the classifier base.
 */
using DataScience_DotNet.Processors.Interfaces;
using DataScience_DotNet.Interfaces;

namespace DataScience_DotNet.Processors
{
    public abstract class BinaryClassifier<TConfig,TProcessor> : Classifier<TConfig,TProcessor>
        where TConfig : IProcessorConfig
        where TProcessor : IConfigurable<TConfig>, IName, new()
    {
        public BinaryClassifier() : base() { }

        public BinaryClassifier(TConfig config) : base(config) { }
    }
}
