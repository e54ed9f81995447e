/*
 * Exposes a parameterless Validate method that returns nothing.
 */
namespace DataScience_DotNet.Interfaces
{
    public interface IValidate
    {
        void Validate();
    }
}
