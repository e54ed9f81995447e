/*
 * Holds feedback entries in the user-session LiteDB database. They can be read back, removed one
 * entry at a time, or cleared together.
 */
#region

using NIRS_brineLix_App.Factories.LiteDb;
using NIRS_brineLix_App.Models.Feedback;
using NIRS_brineLix_App.Services.LiteDb;
using System.Collections.Generic;

#endregion

namespace NIRS_brineLix_App.Repositories.Feedback
{
    public class LocalFeedbackRepository : ILocalFeedbackRepository
    {
        private const string collectionName = "LocalFeedback";

        private readonly ILiteDbService _liteDbService;

        public LocalFeedbackRepository(ILiteDbServiceFactory liteDbServiceFactory)
        {
            Preconditions.ThrowIfNull(liteDbServiceFactory, nameof(liteDbServiceFactory));
            _liteDbService = liteDbServiceFactory.CreateUserSessionLiteDbService();
        }

        public void Store(Models.Feedback.Feedback data)
        {
            Preconditions.ThrowIfNull(data, nameof(data));

            // Each call adds the given entry to the collection. Nothing here checks whether the
            // same entry is already stored.
            _liteDbService.Store(data, collectionName);
        }

        public List<Models.Feedback.Feedback> Read()
        {
            return _liteDbService.Read<Models.Feedback.Feedback>(collectionName);
        }

        public void RemoveEntry(Models.Feedback.Feedback data)
        {
            Preconditions.ThrowIfNull(data, nameof(data));

            // The given entry is handed to the LiteDB service, which decides how it matches the
            // stored record.
            _liteDbService.RemoveSingleEntry(data, collectionName);
        }

        public void RemoveAll()
        {
            _liteDbService.RemoveAll(collectionName);
        }
    }
}
