/*
 * Builds a processor from its registered class name and a JSON config string: the registry gives
 * both types, the JSON becomes the config, and reflection constructs the processor with it.
 */
using DataScience_DotNet.Processors.Interfaces;
using DataScience_DotNet.IO.Json;
using Newtonsoft.Json;
namespace DataScience_DotNet.Processors.IO.Json
{
    public class ProcessorJsonInstantiator
    {
        public static IProcessor<IProcessorConfig> Instantiate(string typename, string config)
        {
            // Unregistered names make the indexer throw KeyNotFoundException.
            var processType = ProcessorRegistry.Instance.Processors[typename];
            var configType = ProcessorRegistry.Instance.Configs[typename];
            var reader = new JsonFileReader();
            var dynamicConfig = reader.FromString(config, configType);
            // Needs a public constructor taking the config; otherwise Activator throws
            // MissingMethodException.
            var processorObject = System.Activator.CreateInstance(processType, dynamicConfig);
            var processor = processorObject as IProcessor<IProcessorConfig>;
            if (processor != null) {
                return processor;
            } else {
                throw new JsonReaderException(@$"Cannot create an instance for {typename}.");
            }
        }
    }
}
