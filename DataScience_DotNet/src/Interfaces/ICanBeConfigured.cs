/*
 * Accepts a configuration; the interface is contravariant in its configuration type.
 */
namespace DataScience_DotNet.Interfaces
{
    public interface ICanBeConfigured<in TConfig> where TConfig : IConfig
    {

        void Configure(TConfig config);
    }
}
