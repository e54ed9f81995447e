/*
 * Stores a configuration in a protected field, and assigning Config goes through Configure, so
 * both routes set the same field.
 */
using DataScience_DotNet.Interfaces;

namespace DataScience_DotNet.Base
{
    public class ConfigurableWith<TConfig>: IConfigurable<TConfig>
    where TConfig : IConfig
    {
        protected TConfig _Config;
        public TConfig Config
        {
            get => this._Config;
            set => this.Configure(value);
        }

        public void Configure(TConfig config)
        {
            this._Config = config;
        }
    }
}
