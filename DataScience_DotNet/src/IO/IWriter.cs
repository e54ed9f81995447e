/*
 * Configured writer that saves an object of any type.
 */
using DataScience_DotNet.Interfaces;

namespace DataScience_DotNet.IO
{
    public interface IWriter<TConfig>:IConfigurable<TConfig> where TConfig: IConfig
    {
        void Save<T>(T obj);
    }
}
