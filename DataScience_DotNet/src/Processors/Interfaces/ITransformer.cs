/*
 * Joins the bundle and aligned transformer roles with the processor contract and exposes its
 * configuration, which is covariant and must be a processor config.
 */
using DataScience_DotNet.Interfaces;
using DataScience_DotNet.Models;

namespace DataScience_DotNet.Processors.Interfaces
{
	public interface ITransformer<out TConfig> : IBundleTransformer, IAlignedTransformer, IProcessor<TConfig>, IAmConfigured<TConfig> where TConfig : IProcessorConfig
	{
		TConfig Config { get; }
	}
}
