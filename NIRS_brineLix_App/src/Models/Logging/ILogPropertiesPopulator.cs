/*
 * Implementations fill in the properties of a given log properties object.
 */
namespace NIRS_brineLix_App.Models.Logging
{
    public interface ILogPropertiesPopulator
    {
        void Populate(LogProperties logProperties);
    }
}
