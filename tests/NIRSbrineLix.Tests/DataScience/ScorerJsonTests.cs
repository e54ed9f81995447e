using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using DataScience_DotNet.Models;
using DataScience_DotNet.Scorers;
using DataScience_DotNet.Scorers.IO.Json;
using Xunit;

namespace NIRSbrineLix.Tests.DataScience
{
    public class ScorerJsonTests
    {
        // OUTLIER_BOUND and SECOND_NAME are filled in per test.
        private const string Definition = """
        {
          "Version": "v1",
          "Name": "test scorer",
          "Definition": {
            "OutlierDetection": { "Steps": [ { "Name": "CleanOutlierByAbsorbance", "Config": {
              "UpperBoundary": OUTLIER_BOUND, "ExpellRatio": -1,
              "ScoringResultList": [ { "Name": "outlier", "Type": "bool", "Value": "true", "Unit": "" } ] } } ] },
            "SubScorers": [
              { "Name": "value", "Definition": {
                "Preprocessing": {
                  "TransformerPipelines": [ { "Steps": [
                    { "Name": "Crop", "Config": { "XMin": 1050, "XMax": 1350 } },
                    { "Name": "StandardNormalVariate" } ] } ],
                  "OutlierPipelines": null },
                "Predictor": { "Predictor": { "Name": "LinearRegression", "Config": { "Coeffs": [0, 1, 0], "Bias": 2 } } },
                "ResultConfig": { "Name": "value", "Type": "float", "Unit": "%" } } },
              { "Name": "SECOND_NAME", "Definition": {
                "Predictor": { "Predictor": { "Name": "RandomForestClassifier", "Config": {
                  "Ntree": 1, "Classes": ["A", "B"], "Xbestsplit": [0.5, 0, 0], "Treemap": [2, 3, 0, 0, 0, 0],
                  "Nodestatus": [1, -1, -1], "Bestvar": [1, 0, 0], "Treesize": [3], "Nodeclass": [0, 1, 2] } } },
                "ResultConfig": { "Name": "class", "Type": "string", "Unit": "" } } }
            ]
          }
        }
        """;

        private static string Json(string outlierBound = "5", string secondName = "class", string crop = "Crop") =>
            Definition.Replace("OUTLIER_BOUND", outlierBound).Replace("SECOND_NAME", secondName).Replace("\"Crop\"", $"\"{crop}\"");

        private static Spectrum Spectrum(double[] x, double[] y) => new()
        {
            Xlabel = "Wavenumber [cm^-1]", X = x.ToList(), Ylabel = "-log(R)", Y = y.ToList()
        };

        // The third spectrum comes on a descending axis and is aligned onto the first one's.
        private static ScoringRequest Request() => new()
        {
            Spectra = new List<Spectrum>
            {
                Spectrum(new double[] { 1000, 1100, 1200, 1300 }, new[] { 0.7, 0.2, 0.4, 0.6 }),
                Spectrum(new double[] { 1000, 1100, 1200, 1300 }, new[] { 0.1, 0.1, 0.1, 0.4 }),
                Spectrum(new double[] { 1300, 1200, 1100, 1000 }, new[] { 0.4, 0.5, 0.3, 0.8 })
            }
        };

        private static List<string> Score(string json) =>
            ScorerJsonInstantiator.Instantiate(json).Score(Request()).ScoringResultList
                .Select(r => $"{r.Name}={r.Value} {r.Type} {r.Unit}".Trim()).ToList();

        [Fact]
        public void V1ScorerFromJsonScoresSeveralSpectra()
        {
            // Crop keeps 1100..1300, SNV gives middle values 0, -0.577, 1, so the median is 0 + 2;
            // the tree votes B, A, B on the first channel.
            Assert.Equal(new[] { "value=2 Float %", "class=B String" }, Score(Json()));
            // Preprocessing that names no outlier pipelines gets an empty one per transformer pipeline.
            Assert.Equal(new[] { "value=2 Float %", "class=B String" }, Score(Regex.Replace(Json(), @",\s*""OutlierPipelines"": null", "")));
        }

        [Fact]
        public void OutlierDetectionAnswersWithItsResponseAndStopsScoring()
        {
            Assert.Equal(new[] { "outlier=true Bool" }, Score(Json(outlierBound: "0.75")));
        }

        [Fact]
        public void MalformedDefinitionsFail()
        {
            var duplicate = Assert.Throws<ArgumentException>(() => ScorerJsonInstantiator.Instantiate(Json(secondName: "value")));
            Assert.Equal("SubScorers need to have distinct names.", duplicate.Message);
            Assert.Throws<KeyNotFoundException>(() => ScorerJsonInstantiator.Instantiate(Json(crop: "Cropp")));
            Assert.Throws<KeyNotFoundException>(() => ScorerJsonInstantiator.Instantiate(Json().Replace("\"v1\"", "\"v9\"")));
        }
    }
}
