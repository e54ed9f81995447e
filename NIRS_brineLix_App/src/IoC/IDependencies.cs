/*
 * Implementers add their registrations to the ContainerBuilder they are given.
 */
namespace NIRS_brineLix_App.IoC
{
    public interface IDependencies
    {
        void RegisterTo(ContainerBuilder builder);
    }
}
