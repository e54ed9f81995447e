using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using NIRS_brineLix_App.Adapter.DataScience.Exceptions;
using NIRS_brineLix_App.Factories.Scorer;
using NIRS_brineLix_App.IoC;
using NIRS_brineLix_App.Models.Error;
using NIRS_brineLix_App.Models.Scorer;
using NIRS_brineLix_App.Models.Spectrum;
using Xunit;

namespace NIRSbrineLix.Tests.AdapterDataScience
{
    public class ScorerFactoryTests
    {
        private const string Definition = """
        {
          "Version": "v1",
          "Name": "carpets",
          "Definition": {
            "OutlierDetection": { "Steps": [ { "Name": "CleanOutlierByAbsorbance", "Config": {
              "UpperBoundary": OUTLIER_BOUND, "ExpellRatio": -1,
              "ScoringResultList": [ { "Name": "outlier", "Type": "bool", "Value": "true", "Unit": "" } ] } } ] },
            "SubScorers": [
              { "Name": "value", "Definition": {
                "Predictor": { "Predictor": { "Name": "LinearRegression", "Config": { "Coeffs": [0, 1, 0], "Bias": 2 } } },
                "ResultConfig": { "Name": "value", "Type": "float", "Unit": "%" } } },
              { "Name": "class", "Definition": {
                "Predictor": { "Predictor": { "Name": "RandomForestClassifier", "Config": {
                  "Ntree": 1, "Classes": ["A", "B"], "Xbestsplit": [0.5, 0, 0], "Treemap": [2, 3, 0, 0, 0, 0],
                  "Nodestatus": [1, -1, -1], "Bestvar": [1, 0, 0], "Treesize": [3], "Nodeclass": [0, 1, 2] } } },
                "ResultConfig": { "Name": "_class", "Type": "string", "Unit": "" } } }
            ]
          }
        }
        """;

        private static Task<IScorer> Get(string manifest)
        {
            var container = new ContainerBuilder().Register<NIRS_brineLix_App.Adapter.DataScience.IoC.Dependencies>().Build();
            return container.Resolve<IScorerFactory>().Get(new ScorerManifest("carpets", "7", manifest));
        }

        private static ProcessedSpectrum Spectrum(params float[] y) =>
            new("D01", "Wavenumber [cm^-1]", new List<float> { 1000, 1100, 1200 }, "-log(R)", y.ToList());

        private static async Task<List<string>> Score(string outlierBound)
        {
            var scorer = await Get(Definition.Replace("OUTLIER_BOUND", outlierBound));
            Assert.Equal(("carpets", "7"), (scorer.ScorerIdentity, scorer.BuildId));
            var results = await scorer.Score(new List<ProcessedSpectrum> { Spectrum(0.75f, 0.25f, 0.5f), Spectrum(0.625f, 0.75f, 0.5f) });
            return results.Select(r => $"{r.Id} {r.Name}={r.Value} {r.Type} {r.Unit}".Trim()).ToList();
        }

        [Fact]
        public async Task ManifestDefinitionScoresTheSpectra()
        {
            // Median of 0.25 + 2 and 0.75 + 2; the tree votes B for both first channels.
            Assert.Equal(new[] { "0 value=2.5 float %", "0 _class=B string" }, await Score("5"));
        }

        [Fact]
        public async Task OutlierDefinitionYieldsTheOutlierResult()
        {
            Assert.Equal(new[] { "0 outlier=true bool" }, await Score("0.7"));
        }

        [Fact]
        public async Task BrokenManifestFailsWithScorerCreationError()
        {
            var e = await Assert.ThrowsAsync<DataScienceAdapterException>(() => Get(Definition.Replace("LinearRegression", "Linear")));
            Assert.Equal(ErrorIdentifier.APP5204_Scorer_ScorerCreation, e.Error.ErrorIdentifier);
        }
    }
}
