// Stands in for the app's backend: scores spectra with the use case's scorer definition through the project's DataScience_DotNet code.
using System.Collections.Generic;
using System.Linq;
using System.Text;
using DataScience_DotNet.Models;
using DataScience_DotNet.Scorers;
using DataScience_DotNet.Scorers.IO.Json;
using Newtonsoft.Json.Linq;

namespace NIRSbrineLix.Backend
{
    public class Scoring
    {
        private readonly Store _store;

        public Scoring(Store store) => _store = store;

        /// <summary>The results of scorers/{ScorerIdentity}/{ScorerBuildId}.json on the spectra, as the app's ScoringResult without Id.</summary>
        public List<JObject> Score(JToken useCase, JToken spectra)
        {
            var scorer = (string)useCase["ScorerIdentity"];
            var build = (string)useCase["ScorerBuildId"];
            if (scorer == null || build == null)
            {
                throw Http.BadRequest("API0400", "Use case " + useCase["UseCaseIdentity"] + " has no scorer");
            }
            var request = new ScoringRequest
            {
                Spectra = spectra.Select(s => new Spectrum
                {
                    Xlabel = (string)s["Xlabel"],
                    X = s["X"].ToObject<List<double>>(),
                    Ylabel = (string)s["Ylabel"],
                    Y = s["Y"].ToObject<List<double>>()
                }).ToList()
            };
            var definition = Encoding.UTF8.GetString(_store.Bytes("scorers/" + scorer, build + ".json"));
            return ScorerJsonInstantiator.Instantiate(definition).Score(request).ScoringResultList.Select(JObject.FromObject).ToList();
        }
    }
}
