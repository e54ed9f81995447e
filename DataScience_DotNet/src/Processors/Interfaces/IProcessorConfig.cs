using DataScience_DotNet.Interfaces;

namespace DataScience_DotNet.Processors.Interfaces
{
    /// <summary>
    /// Configuration of a processor; Validate runs whenever the processor is configured.
    /// </summary>
    public interface IProcessorConfig : IConfig
    {
    }
}
