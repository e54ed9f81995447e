/*
 * Exposes a read-only string Name.
 */
namespace DataScience_DotNet.Interfaces
{
    public interface IName
    {
        string Name { get; }
    }
}
