/*
 * Base for processor configurations: Validate does nothing unless overridden, and object equality
 * is routed to a typed Equals that each subclass must provide.
 */
using DataScience_DotNet.Processors.Interfaces;
using MessagePack;

namespace DataScience_DotNet.Processors
{
    ///  <inheritdoc cref="IProcessorConfig"/>
    public abstract class ProcessorConfig : IProcessorConfig
    {
        public abstract bool Equals(ProcessorConfig other);

        public virtual void Validate()
        {

        }

        public override bool Equals(object other)
        {
            if (other == null)
                return false;

            // Null and non-config objects compare unequal before the subclass comparison runs.
            var config = other as ProcessorConfig;
            if (config == null)
                return false;

            return Equals(config);
        }
    }
}
