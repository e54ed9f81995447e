/*
 * Collects the dependency registrations of the app, its data science, framework, HAL, platform and
 * UX adapter layers and the mobile layer into one ContainerBuilder by chaining seven Register
 * calls in turn.
 */
using NIRS_brineLix_App.IoC;
using NIRS_brineLix_Mobile.IoC;

namespace NIRS_brineLix_Mobile.Droid.IoC
{
    public class Dependencies : IDependencies
    {
        public void RegisterTo(ContainerBuilder builder)
        {
            builder
				.Register<NIRS_brineLix_App.IoC.Dependencies>()
				.Register<NIRS_brineLix_App.Adapter.DataScience.IoC.Dependencies>()
				.Register<NIRS_brineLix_App.Adapter.Framework.IoC.Dependencies>()
				.Register<NIRS_brineLix_App.Adapter.HAL.IoC.Dependencies>()
				.Register<NIRS_brineLix_App.Platform.IoC.Dependencies>()
				.Register<NIRS_brineLix_App.UX.IoC.Dependencies>()
				.Register<NIRS_brineLix_Mobile.IoC.Dependencies>();
		}
    }
}
