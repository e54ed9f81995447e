/*
 * Marks classifiers with more than two classes; it adds no behavior and only forwards both
 * constructors to the classifier base.
 */
using DataScience_DotNet.Processors.Interfaces;
using DataScience_DotNet.Interfaces;

namespace DataScience_DotNet.Processors
{
    public abstract class MulticlassClassifier<TConfig,TProcessor> : Classifier<TConfig,TProcessor>
        where TConfig : IProcessorConfig
        where TProcessor : IConfigurable<TConfig>, IName, new()
    {
        public MulticlassClassifier() : base() { }

        public MulticlassClassifier(TConfig config) : base(config) { }
    }
}
