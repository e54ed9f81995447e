namespace DataScience_DotNet.Interfaces
{
    /// <summary>
    /// Invariant on TConfig, because the configuration is both read and set.
    /// </summary>
    public interface IConfigurable<TConfig> : IAmConfigured<TConfig>, ICanBeConfigured<TConfig> where TConfig : IConfig
    {
        new TConfig Config { get; set; }
    }
}
