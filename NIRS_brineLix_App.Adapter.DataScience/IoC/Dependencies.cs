using NIRS_brineLix_App.Adapter.DataScience.Factories;
using NIRS_brineLix_App.Factories.Scorer;
using NIRS_brineLix_App.IoC;

namespace NIRS_brineLix_App.Adapter.DataScience.IoC
{
    /// <summary>
    /// Registers the scorer factory that builds the app's scorers from DataScience_DotNet definitions.
    /// </summary>
    public class Dependencies : IDependencies
    {
        public void RegisterTo(ContainerBuilder builder)
        {
            builder.RegisterSingleton<ScorerFactory, IScorerFactory>();
        }
    }
}
