using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using NIRS_brineLix_App.Factories.LiteDb;
using NIRS_brineLix_App.Models.Bundle;
using NIRS_brineLix_App.Models.Calibration;
using NIRS_brineLix_App.Models.Measurement;
using NIRS_brineLix_App.Models.Metadata;
using NIRS_brineLix_App.Models.UseCase;
using NIRS_brineLix_App.Repositories.Bundle;
using NIRS_brineLix_App.Repositories.Calibration;
using NIRS_brineLix_App.Services.FileSystem;
using NIRS_brineLix_App.Services.LiteDb;
using Xunit;

namespace NIRSbrineLix.Tests.App
{
    public class LiteDbRepositoryTests : ILiteDbServiceFactory, IFileSystemInfo, IDisposable
    {
        private readonly string _folder = Path.Combine(Path.GetTempPath(), "nirs-app-tests-" + Guid.NewGuid().ToString("N")) + Path.DirectorySeparatorChar;

        public LiteDbRepositoryTests() => Directory.CreateDirectory(_folder);

        public void Dispose() => Directory.Delete(_folder, true);

        public string AppDataPath => _folder;
        public string PublicDataPath => null;
        public string CachePath => _folder;
        public ILiteDbService CreateCommonLiteDbService() => throw new NotSupportedException();
        public ILiteDbService CreateUserLiteDbService(NIRS_brineLix_App.Models.User.User user) => throw new NotSupportedException();
        public ILiteDbService CreateUserSessionLiteDbService() => new LiteDbService(this, new FileSystemService(this), "UserSession.db", _folder);

        private static MultiMeasurementResult Measurement(string useCase, string campaign, Guid? offlineCalibration) =>
            new MultiMeasurementResult(0, useCase, new DateTimeOffset(2024, 5, 6, 7, 8, 9, TimeSpan.FromHours(2)), "D01-0042",
                offlineCalibration.HasValue, offlineCalibration, 0, campaign, true, new List<string> { "AAEC" }, true, Guid.NewGuid());

        [Fact]
        public void Queued_bundles_and_calibrations_survive_the_database_and_are_relinked_and_removed()
        {
            var offlineCalibration = Guid.NewGuid();
            var bundles = new LocalBundleRepository(this);
            var useCase = new UseCase("carpets", "Carpets", "C", "", "", "D01", "1", 1, null, null, null, "pic", "display", "metadata");
            var stored = new SyncBundle(new NirsBundle(new Sample("S-1", "Manual"), Measurement("carpets", "NoCampaign", offlineCalibration), null, null, null), excludeFromSync: true);
            bundles.Store(stored);
            bundles.Store(new SyncBundle(new NirsBundle(null, Measurement("wood", "NoCampaign", null), null, null, null), false));

            var read = bundles.ReadByUseCaseAndCampaignAndSample(useCase, new Campaign("NoCampaign", false, ""), new Sample("S-1", "Manual")).Single();
            Assert.True(stored.LocalId > 0);
            Assert.Equal(stored.LocalId, read.LocalId);
            Assert.True(read.ExcludeFromSync);
            Assert.Equal(stored.Bundle.NirsMeasurement.Timestamp, read.Bundle.NirsMeasurement.Timestamp);
            Assert.Equal(TimeSpan.FromHours(2), read.Bundle.NirsMeasurement.Timestamp.Offset);
            Assert.Equal(new[] { "AAEC" }, read.Bundle.NirsMeasurement.EncodedDataList);

            bundles.IncludeAllInSync();
            bundles.UpdateCalibrationDataId(17, offlineCalibration);
            read = bundles.Read().Single(bundle => bundle.LocalId == stored.LocalId);
            Assert.False(read.ExcludeFromSync);
            Assert.Equal(17, read.Bundle.NirsMeasurement.CalibrationDataId);
            Assert.False(read.Bundle.NirsMeasurement.IsLinkedToOfflineCalibration);

            bundles.RemoveEntry(read);
            bundles.StoreRemoteBundleToDelete(new RemoteBundleToDelete(99));
            Assert.Single(bundles.Read());
            Assert.Equal(99, bundles.ReadRemoteBundlesToDelete().Single().MeasurementId);

            var calibrations = new LocalCalibrationRepository(this);
            var calibration = new CalibrationData(new List<CalibrationDataItem>
            {
                new CalibrationDataItem(new CalibrationMeasurementResult(DateTimeOffset.Now, "D01-0042", true, "BBB"), "Dark"),
            }, new HealthStatus(false, "ok"));
            calibration.SetToOffline();
            calibrations.Store(calibration);

            var readCalibration = calibrations.Read().Single();
            Assert.Equal(calibration.OfflineIdentifier, readCalibration.OfflineIdentifier);
            Assert.Equal("D01-0042", readCalibration.HardwareIdentifier);
            Assert.Equal("Dark", readCalibration.CalibrationDataList.Single().MeasurementType);
            Assert.True(readCalibration.CalibrationDataList.Single().EncodedMeasurement.WasTakenOffline);
            Assert.True(readCalibration.IsSuccessfulCalibration);
            calibrations.RemoveEntry(readCalibration);
            Assert.Empty(calibrations.Read());
        }
    }
}
