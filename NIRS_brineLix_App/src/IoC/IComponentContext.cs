/*
 * Extends Autofac's component context with a generic Resolve declared as a new member.
 */
namespace NIRS_brineLix_App.IoC
{
    public interface IComponentContext : Autofac.IComponentContext
    {
        new TService Resolve<TService>();
    }
}
