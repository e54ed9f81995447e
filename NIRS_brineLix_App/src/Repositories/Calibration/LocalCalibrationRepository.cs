/*
 * Persists calibration data records in one named collection through a document-database service
 * that the factory supplies for the user session. Every method passes that collection name, so
 * storing, reading and removing all work on the same set of records.
 */
using NIRS_brineLix_App.Factories.LiteDb;
using NIRS_brineLix_App.Models.Calibration;
using NIRS_brineLix_App.Services.LiteDb;
using System.Collections.Generic;

namespace NIRS_brineLix_App.Repositories.Calibration
{
    public class LocalCalibrationRepository : ILocalCalibrationRepository
    {
        private const string collectionName = "LocalCalibration";

        private readonly ILiteDbService _liteDbService;

        public LocalCalibrationRepository(ILiteDbServiceFactory liteDbServiceFactory)
        {
            Preconditions.ThrowIfNull(liteDbServiceFactory, nameof(liteDbServiceFactory));
            // The service is created once, here, and kept for the repository's lifetime, so every
            // later call goes to this same service instance.
            _liteDbService = liteDbServiceFactory.CreateUserSessionLiteDbService();
        }

        public void Store(CalibrationData data)
        {
            Preconditions.ThrowIfNull(data, nameof(data));
            _liteDbService.Store(data, collectionName);
        }

        public List<CalibrationData> Read()
        {
            return _liteDbService.Read<CalibrationData>(collectionName);
        }

        public void RemoveEntry(CalibrationData data)
        {
            Preconditions.ThrowIfNull(data, nameof(data));
            _liteDbService.RemoveSingleEntry(data, collectionName);
        }

        public void RemoveAll()
        {
            _liteDbService.RemoveAll(collectionName);
        }
    }
}
