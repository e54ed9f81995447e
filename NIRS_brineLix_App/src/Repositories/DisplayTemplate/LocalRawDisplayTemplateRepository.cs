/*
 * Caches raw display templates in the user-session LiteDB database, all in one collection. Entries
 * can be appended, read back, swapped out as a whole list, or cleared. Every write path validates
 * the list before it touches the database.
 */
#region

using NIRS_brineLix_App.Factories.LiteDb;
using NIRS_brineLix_App.Models.DisplayTemplate.Raw;
using NIRS_brineLix_App.Services.LiteDb;
using System.Collections.Generic;

#endregion

namespace NIRS_brineLix_App.Repositories.DisplayTemplate
{
    public class LocalRawDisplayTemplateRepository : ILocalRawDisplayTemplateRepository
    {
        /// <summary>
        /// Every method uses this one collection name, so entries stored under it are found only
        /// while the name stays the same.
        /// </summary>
        private const string collectionName = "LocalRawDisplayTemplate";

        private readonly ILiteDbService _liteDbService;

        public LocalRawDisplayTemplateRepository(ILiteDbServiceFactory liteDbServiceFactory)
        {
            Preconditions.ThrowIfNull(liteDbServiceFactory, nameof(liteDbServiceFactory));
            // Uses the session-scoped database from the factory, unlike HardwareRepository, which
            // uses the common one.
            _liteDbService = liteDbServiceFactory.CreateUserSessionLiteDbService();
        }

        public void StoreList(List<RawDisplayTemplate> listRawDisplayTemplates)
        {
            // A null list or any null element is rejected before the loop starts, so a bad element
            // cannot leave behind a partial append.
            Preconditions.ThrowIfEnumerableIsNullOrContainsNullValues(listRawDisplayTemplates,
                nameof(listRawDisplayTemplates));

            foreach (RawDisplayTemplate rawDisplayTemplate in listRawDisplayTemplates)
                _liteDbService.Store(rawDisplayTemplate, collectionName);
        }

        public List<RawDisplayTemplate> Read()
        {
            return _liteDbService.Read<RawDisplayTemplate>(collectionName);
        }

        public void ReplaceList(List<RawDisplayTemplate> listRawDisplayTemplates)
        {
            Preconditions.ThrowIfEnumerableIsNullOrContainsNullValues(listRawDisplayTemplates,
                nameof(listRawDisplayTemplates));

            // Clearing and storing are separate steps. If a store throws partway, the collection
            // holds only the first part of the new list and none of the old one.
            _liteDbService.RemoveAll(collectionName);
            foreach (RawDisplayTemplate rawDisplayTemplate in listRawDisplayTemplates)
                _liteDbService.Store(rawDisplayTemplate, collectionName);
        }

        public void RemoveAll()
        {
            _liteDbService.RemoveAll(collectionName);
        }
    }
}
