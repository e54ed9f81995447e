/*
 * Read-only configuration access; the interface is covariant in its configuration type.
 */
namespace DataScience_DotNet.Interfaces
{
    public interface IAmConfigured<out TConfig> where TConfig : IConfig
    {
        TConfig Config { get; }
    }
}
