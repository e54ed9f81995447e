/*
 * Pulls the platform project's registrations into the shared container. A new IDependencies
 * instance is taken from DependencyService and registers itself into the builder, and the builder
 * is returned for chaining.
 */
using NIRS_brineLix_App.IoC;
using Xamarin.Forms;

namespace NIRS_brineLix_Mobile.IoC
{
    public static class ContainerBuilderExtensions
    {
        public static ContainerBuilder FetchDependenciesFromPlatform(this ContainerBuilder @this)
        {
            DependencyService
                .Get<IDependencies>(DependencyFetchTarget.NewInstance)
                .RegisterTo(@this);

            return @this;
        }
    }
}
