/*
 * Configured reader that loads an object of a caller-chosen type.
 */
using DataScience_DotNet.Interfaces;

namespace DataScience_DotNet.IO
{
    public interface IReader<TConfig>: IConfigurable<TConfig> where TConfig : IConfig
    {
        T Load<T>();
    }
}
