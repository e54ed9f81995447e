/*
 * Hands out an IConnectionManager through a parameterless Get method.
 */
using NIRS_brineLix_App.Models.Hardware;

namespace NIRS_brineLix_App.Factories.Hardware
{
    public interface IConnectionManagerFactory
    {
        IConnectionManager Get();
    }
}
