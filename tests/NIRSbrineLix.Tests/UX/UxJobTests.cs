using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;
using System.Threading.Tasks;
using NIRS_brineLix_App.Exceptions.Api;
using NIRS_brineLix_App.Models.Bundle;
using NIRS_brineLix_App.Models.Calibration;
using NIRS_brineLix_App.Models.Feedback;
using NIRS_brineLix_App.Models.Measurement;
using NIRS_brineLix_App.Models.Metadata;
using NIRS_brineLix_App.Repositories.Bundle;
using NIRS_brineLix_App.Repositories.Calibration;
using NIRS_brineLix_App.Repositories.Feedback;
using NIRS_brineLix_App.UX.Factories.Bundle;
using NIRS_brineLix_App.UX.Helpers.UseCase;
using NIRS_brineLix_App.UX.Models.UseCase;
using NIRS_brineLix_App.UX.Services.Offline;
using NIRS_brineLix_App.UX.Services.Sync;
using Xunit;
using UseCaseModel = NIRS_brineLix_App.Models.UseCase.UseCase;

namespace NIRSbrineLix.Tests.UX
{
    public class UxJobTests
    {
        private static readonly UseCaseModel Carpets = new UseCaseModel("USC-PLA-CRP.0", "Carpets", "Carpets", "", "", "D01", "1", 1,
            "carpets-scorer", "7", true, null, "display", null);
        private static readonly UseCaseModel Wood = new UseCaseModel("USC-WOD.0", "Wood", "Wood", "", "", "D01", "1", 1,
            null, null, null, null, "display", null);

        private static DateTimeOffset Now => DateTimeOffset.Now;

        private static NirsBundle Bundle(UseCaseModel useCase) => new NirsBundle(new Sample("S-1", "Manual"),
            new MultiMeasurementResult(0, useCase.UseCaseIdentity, Now, "D01-0042", false, null, 5, "NoCampaign", true,
                new List<string> { "AAEC" }, false, Guid.NewGuid()), null, null, null);

        [Fact]
        public async Task Use_cases_load_from_the_back_end_and_from_the_local_cache_when_it_is_unreachable()
        {
            using var app = new UxApp();
            await app.SignIn(Now.AddDays(-1), Now.AddDays(1));
            app.Backend.UseCases.AddRange(new[] { Carpets, Wood });
            var manager = app.Get<IUseCaseManager>();

            await manager.LoadCompatibleUseCases(new UseCaseDataLoadingOptions());
            app.Backend.UseCases.Clear();
            app.Backend.Offline = true;
            await manager.LoadCompatibleUseCases(new UseCaseDataLoadingOptions());

            Assert.Equal(new[] { "USC-PLA-CRP.0", "USC-WOD.0" }, manager.CompatibleUseCases.Value.Select(u => u.UseCaseIdentity).OrderBy(i => i));
            Assert.Equal("{\"Version\":\"v1\"}", manager.GetScorerManifest(Carpets).Manifest);
            Assert.Null(manager.GetScorerManifest(Wood));
            Assert.Empty(app.Phone.Messages);
        }

        [Fact]
        public async Task Offline_processing_is_allowed_only_while_the_user_token_is_in_its_time_range()
        {
            using var app = new UxApp();
            var checker = app.Get<IOfflineProcessingChecker>();

            await app.SignIn(Now.AddDays(-1), Now.AddDays(1));
            Assert.True(checker.HandleOffline(new ApiCircuitOpenException()));
            Assert.False(checker.HandleOffline(new InvalidOperationException()));

            await app.SignIn(Now.AddDays(-2), Now.AddDays(-1));
            Assert.False(checker.HandleOffline(new ApiCircuitOpenException()));
            Assert.ThrowsAny<Exception>(() => checker.ThrowIfNotHandleOffline());

            await app.SignIn(Now.AddDays(1), Now.AddDays(2));
            Assert.False(checker.HandleOffline());
        }

        [Fact]
        public async Task Bundles_are_scored_by_the_back_end_and_carpets_locally_by_the_scorer_of_the_loaded_use_case()
        {
            using var app = new UxApp();
            await app.SignIn(Now.AddDays(-1), Now.AddDays(1));
            app.Backend.UseCases.AddRange(new[] { Carpets, Wood });
            await app.Get<IUseCaseManager>().LoadCompatibleUseCases(new UseCaseDataLoadingOptions());
            var factory = app.Get<IBundleFactory>();

            var remote = await factory.GetBundleService(Wood).EvaluateBundle(Bundle(Wood));
            app.Backend.Offline = true;
            var local = await factory.GetBundleService(Carpets).EvaluateBundle(Bundle(Carpets));

            Assert.Equal("Remote", remote.NirsScoring.ScoringResultList.Single().Name);
            Assert.Equal("Local", local.NirsScoring.ScoringResultList.Single().Name);
            Assert.Equal(new[] { "{\"Version\":\"v1\"}" }, app.Backend.ScorersBuilt);
            var queued = app.Get<ILocalBundleRepository>().Read().Single();
            Assert.Equal("USC-PLA-CRP.0", queued.Bundle.NirsMeasurement.UseCaseIdentity);
            Assert.False(queued.ExcludeFromSync);
        }

        [Fact]
        public async Task Queued_calibrations_bundles_and_feedback_are_sent_when_the_back_end_becomes_reachable()
        {
            using var app = new UxApp();
            app.Backend.Offline = true;
            var calibration = new CalibrationData(new List<CalibrationDataItem>
            {
                new CalibrationDataItem(new CalibrationMeasurementResult(Now, "D01-0042", true, "BBB"), "Dark"),
            }, new HealthStatus(true, "ok"));
            calibration.SetToOffline();
            app.Get<ILocalCalibrationRepository>().Store(calibration);
            app.Get<ILocalBundleRepository>().Store(new SyncBundle(Bundle(Wood), false));
            app.Get<ILocalFeedbackRepository>().Store(new Feedback("Bug", "It broke", new OrderedDictionary()));
            var sync = app.Get<ISyncService>();

            sync.Start();
            Assert.Empty(app.Backend.Bundles);
            app.Backend.Offline = false;
            for (var i = 0; i < 100 && sync.HasSyncData(); i++)
                await Task.Delay(50);

            Assert.False(sync.HasSyncData());
            Assert.Single(app.Backend.Calibrations);
            Assert.Equal("USC-WOD.0", app.Backend.Bundles.Single().NirsMeasurement.UseCaseIdentity);
            Assert.Equal("It broke", app.Backend.Feedback.Single().Message);
        }
    }
}
