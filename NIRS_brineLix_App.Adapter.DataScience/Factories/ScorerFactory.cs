using System;
using System.Threading.Tasks;
using DataScience_DotNet.Scorers.IO.Json;
using NIRS_brineLix_App.Adapter.DataScience.Exceptions;
using NIRS_brineLix_App.Adapter.DataScience.Models;
using NIRS_brineLix_App.Factories.Scorer;
using NIRS_brineLix_App.Models.Error;
using NIRS_brineLix_App.Models.Scorer;

namespace NIRS_brineLix_App.Adapter.DataScience.Factories
{
    /// <summary>
    /// Builds an app scorer from the decrypted manifest text, a DataScience_DotNet scorer definition.
    /// </summary>
    public class ScorerFactory : IScorerFactory
    {
        public Task<IScorer> Get(ScorerManifest scorerManifest)
        {
            Preconditions.ThrowIfNull(scorerManifest, nameof(scorerManifest));

            return Task.Run<IScorer>(() =>
            {
                try
                {
                    return new DataScienceScorer(scorerManifest, ScorerJsonInstantiator.Instantiate(scorerManifest.Manifest));
                }
                catch (Exception e)
                {
                    throw new DataScienceAdapterException(ErrorIdentifier.APP5204_Scorer_ScorerCreation, e);
                }
            });
        }
    }
}
