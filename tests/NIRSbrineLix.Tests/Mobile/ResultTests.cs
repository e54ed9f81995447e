using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;
using NIRS_brineLix_App.Models.Bundle;
using NIRS_brineLix_App.Models.DisplayTemplate.Raw;
using NIRS_brineLix_App.Models.Measurement;
using NIRS_brineLix_App.Models.Metadata;
using NIRS_brineLix_App.Models.Scorer;
using NIRS_brineLix_App.Models.Scoring;
using NIRS_brineLix_App.Models.UseCase;
using NIRS_brineLix_App.UX.Factories.Bundle;
using NIRS_brineLix_App.UX.Helpers.Bundle;
using NIRS_brineLix_App.UX.Helpers.Scorer;
using NIRS_brineLix_App.UX.Helpers.UseCase;
using NIRS_brineLix_App.UX.Models.UseCase;
using NIRS_brineLix_App.UX.Services.Sync;
using NIRS_brineLix_Mobile.Services.Page;
using NIRS_brineLix_Mobile.ViewModels;
using NIRS_brineLix_Mobile.ViewModels.Base;
using Newtonsoft.Json;
using Xamarin.Forms;
using Xunit;

namespace NIRSbrineLix.Tests.Mobile
{
    /// <summary>The use case results: their list rows and their deletion.</summary>
    [Collection("Mobile")]
    public class ResultTests
    {
        private static readonly UseCase Feed = new UseCase("USC-P0-ANI-FED-0", "Feed analysis", "Feed", "", "", "triNIRSD01", "1.0", 3,
            null, null, null, null, "DT-ANI-FED", null);
        private static readonly UseCase Carpets = new UseCase("USC-P0-PLA-CRP-0", "Carpet fibre", "Carpets", "", "", "triNIRSD01", "1.0", 1,
            null, null, null, null, "DT-PLA-CRP", null);

        public ResultTests()
        {
            _ = TestPlatform.App;
        }

        private static NirsBundle Bundle(UseCase useCase, params ScoringResult[] results) => new NirsBundle(new Sample("S-001", "QR code"),
            new MultiMeasurementResult(0, useCase.UseCaseIdentity, DateTimeOffset.Now, "SIMD010001", false, null, 1, "NoCampaign", true,
                new List<string> { "AAEC" }, false, Guid.NewGuid()),
            null, results.Length == 0 ? null : new Scoring(1, DateTimeOffset.Now, useCase.UseCaseIdentity, results.ToList()), null);

        /// <summary>The texts of a results list row as the page's item template makes it for the bundle.</summary>
        private static string Row(UseCase useCase, NirsBundle bundle)
        {
            ViewModelLocator.Resolve<IUseCaseManager>().SetCurrentUseCase(useCase);
            var page = ViewModelLocator.Resolve<IPageService>().CreatePageFor<UseCaseResultsViewModel>();
            var row = (View)page.Descendants().OfType<CollectionView>().Single().ItemTemplate.CreateContent();
            row.BindingContext = bundle;
            return string.Join(" | ", row.Descendants().OfType<Label>().Select(label => label.Text ?? label.FormattedText?.ToString()));
        }

        [Fact]
        public async Task ResultsListRowsShowTheUseCasesListTemplate()
        {
            string data = Path.Combine(Path.GetDirectoryName(typeof(ResultTests).Assembly.GetCustomAttributes<AssemblyMetadataAttribute>()
                .Single(a => a.Key == "BackendDll").Value), "Data");
            TestPlatform.Backend.UseCases.Clear();
            TestPlatform.Backend.UseCases.AddRange(new[] { Feed, Carpets });
            TestPlatform.Backend.DisplayTemplates.Clear();
            TestPlatform.Backend.DisplayTemplates.AddRange(JsonConvert.DeserializeObject<List<RawDisplayTemplate>>(File.ReadAllText(Path.Combine(data, "displays.json"))));
            await ViewModelLocator.Resolve<IUseCaseManager>().LoadCompatibleUseCases(new UseCaseDataLoadingOptions());

            string feed = Row(Feed, Bundle(Feed, new ScoringResult(1, "Protein", "float", "19.81207555969186", "%"),
                new ScoringResult(2, "Moisture", "float", "13.236794777761688", "%")));
            string carpets = Row(Carpets, Bundle(Carpets, new ScoringResult(1, "Material", "string", "PA6", null)));

            Assert.EndsWith("S-001 | Protein  | 19.8 %", feed);
            Assert.EndsWith("S-001 | Fibre  | PA6", carpets);
        }

        [Fact]
        public async Task CarpetsResultScoredOnThePhoneAndDeletedStaysDeletedOnTheBackEnd()
        {
            await ViewModelLocator.Resolve<IScorerProvider>().Register(Carpets.UseCaseIdentity, new ScorerManifest("SCR-PLA-CRP-0", "1.0.0", "{}"));
            var bundles = ViewModelLocator.Resolve<IBundleHelper>();
            await bundles.LoadBundles(Carpets);

            var scored = await ViewModelLocator.Resolve<IBundleFactory>().GetBundleService(Carpets).EvaluateBundle(Bundle(Carpets));
            await bundles.DeleteBundles(Carpets, scored);
            await bundles.LoadBundles(Carpets);

            Assert.True(scored.NirsScoring.IsLocalScoring);
            Assert.Equal(0, bundles.CurrentBundles.Count);
            Assert.DoesNotContain(TestPlatform.Backend.Bundles, bundle => bundle.BelongsToUseCase(Carpets));
        }

        [Fact]
        public async Task CarpetsResultDeletedWhileTheBackEndIsUnreachableStaysDeletedOnceItIsBack()
        {
            await ViewModelLocator.Resolve<IScorerProvider>().Register(Carpets.UseCaseIdentity, new ScorerManifest("SCR-PLA-CRP-0", "1.0.0", "{}"));
            var bundles = ViewModelLocator.Resolve<IBundleHelper>();
            await bundles.LoadBundles(Carpets);
            ViewModelLocator.Resolve<ISyncService>().Start();

            var scored = await ViewModelLocator.Resolve<IBundleFactory>().GetBundleService(Carpets).EvaluateBundle(Bundle(Carpets));
            TestPlatform.Backend.Offline = true;
            await bundles.DeleteBundles(Carpets, scored);
            TestPlatform.Backend.Offline = false;
            await bundles.LoadBundles(Carpets);

            Assert.Equal(0, bundles.CurrentBundles.Count);
            Assert.DoesNotContain(TestPlatform.Backend.Bundles, bundle => bundle.BelongsToUseCase(Carpets));
        }
    }
}
