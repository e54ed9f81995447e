/*
 * Root of the processor types: holds the validated configuration, reruns Setup whenever it
 * changes, and names each processor after its TProcessor type argument. The constructor and the
 * Config setter both go through Configure, so Validate runs before either stores a value.
 */
using DataScience_DotNet.Processors.Interfaces;
using DataScience_DotNet.Interfaces;
using MessagePack;
using System;

namespace DataScience_DotNet.Processors
{
    /// <summary>
    /// Abstract implementation of <see cref="IProcessor{TConfig}"/>.
    /// </summary>
    [MessagePackObject(keyAsPropertyName: true)]
    public class Processor<TConfig,TProcessor> : IProcessor<TConfig>, IConfigurable<TConfig>, IName
        where TConfig : IProcessorConfig
        where TProcessor : IConfigurable<TConfig>, IName, new()
    {
        public Processor()
        {
            // Setup runs here with Config still at its default value, so overrides must cope with
            // that.
            Setup();
        }

        public Processor(TConfig config)
        {
            Configure(config);
        }

        /// <inheritdoc cref="IName.Name"/>
        public string Name => typeof(TProcessor).Name;

        /// <inheritdoc cref="IAmConfigured{TConfig}.Config"/>
        public TConfig Config
        {
            get => _Config;
            set { Configure(value); }
        }

        /// <inheritdoc cref="IConfigurable{TConfig}.Configure(TConfig)"/>
        public void Configure(TConfig config)
        {
            // Validate runs first, so a config that fails validation throws and leaves the
            // previous one in place.
            config.Validate();
            _Config = config;
            // Setup follows the assignment so overrides can read the new Config.
            Setup();
        }

        protected TConfig _Config { get; set; }

        /// <summary>
        /// Executed after setting the <see cref="Config"/> property.
        /// </summary>
        protected virtual void Setup()
        {

        }

        /// <summary>
        /// One value per closed generic type, exposing TConfig at runtime without an instance.
        /// </summary>
        public static Type ConfigType = typeof(TConfig);
    }
}
