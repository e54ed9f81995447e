/*
 * Stores, reads, updates and deletes objects in a password-protected LiteDB file, working on one
 * named collection per call. The static constructor configures the global BSON mapper once for the
 * whole process, including custom mappings for DateTimeOffset and SyncBundle, before any instance
 * is used. Every operation opens the database, works on it and disposes it inside a lock held by
 * the instance. Calls through one instance therefore never overlap. The file location comes either
 * from the data directory of the file-system service or from an alternative path given at
 * construction, and deleting the file follows the same choice.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using LiteDB;
using Newtonsoft.Json;
using NIRS_brineLix_App.Models;
using NIRS_brineLix_App.Models.Bundle;
using NIRS_brineLix_App.Models.FileSystem;
using NIRS_brineLix_App.Services.FileSystem;

namespace NIRS_brineLix_App.Services.LiteDb
{
    public class LiteDbService : ILiteDbService
    {
        /// <summary>
        /// Passed as the Password in every connection string, so the file can only be opened with
        /// the same value it was created with.
        /// </summary>
        private const string constAesEncryptPassword = "<LITEDB_ENCRYPTION_PASSWORD>";
        private readonly IFileSystemInfo _fileSystemInfo;
        private readonly IFileSystemService _fileSystemService;
        /// <summary>
        /// This is an instance field, so it serializes calls through this object only.
        /// </summary>
        private readonly object _liteDbLock = new object();
        private readonly string _alternativeFilePath;
        private readonly string _databaseName;
        private readonly string _connectionString;

        static LiteDbService()
        {
            // These settings are global: null properties are written as nulls, and strings keep
            // their whitespace and stay empty instead of becoming null.
            LiteDB.BsonMapper.Global.SerializeNullValues = true;
            LiteDB.BsonMapper.Global.TrimWhitespace = false;
            LiteDB.BsonMapper.Global.EmptyStringToNull = false;

            // DateTimeOffset is stored as two Int64 tick counts, one for clock time and one for
            // the offset. For example, a +02:00 offset is stored as 72000000000 ticks and rebuilt
            // by the TimeSpan constructor, so no time-zone conversion happens.
            LiteDB.BsonMapper.Global.RegisterType
            (
                serialize: (obj) => new BsonDocument {["DateTime"] = obj.DateTime.Ticks, ["Offset"] = obj.Offset.Ticks},
                deserialize: (doc) => new DateTimeOffset(doc["DateTime"].AsInt64, new TimeSpan(doc["Offset"].AsInt64))
            );

            // SyncBundle documents use LocalId as _id and embed the bundle as a nested document. A
            // missing or null ExcludeFromSync field reads back as false.
            LiteDB.BsonMapper.Global.RegisterType
            (
                serialize: (obj) => new BsonDocument
                    {["_id"] = obj.LocalId, ["Bundle"] = BsonMapper.Global.Serialize(obj.Bundle), ["ExcludeFromSync"] = obj.ExcludeFromSync},
                deserialize: (doc) => new SyncBundle(BsonMapper.Global.Deserialize<NirsBundle>(doc["Bundle"]), doc["ExcludeFromSync"].IsNull ? false : doc["ExcludeFromSync"].AsBoolean)
                {
                    LocalId = doc["_id"], 
                }
            );

            // Tells the typed collections that LocalId is the document id, which updating and
            // deleting by id rely on.
            LiteDB.BsonMapper.Global.Entity<SyncBundle>().Id(x => x.LocalId);
        }

        /// <summary>
        /// databaseName is required, while alternativeFilePath may be null or empty to use the
        /// default location.
        /// </summary>
        public LiteDbService(IFileSystemInfo fileSystemInfo, IFileSystemService fileSystemService, string databaseName, string alternativeFilePath = null)
        {
            Preconditions.ThrowIfNull(fileSystemInfo, nameof(fileSystemInfo));
            Preconditions.ThrowIfNull(fileSystemService, nameof(fileSystemService));
            Preconditions.ThrowIfNull(databaseName, nameof(databaseName));

            _fileSystemInfo = fileSystemInfo;
            _fileSystemService = fileSystemService;
            _alternativeFilePath = alternativeFilePath;
            _databaseName = databaseName;
            // Without an alternative path, the file lives directly in the data directory.
            // Otherwise the name is appended as is, so the alternative path must end with a
            // separator; for example, "/data/" plus "app.db" gives "/data/app.db".
            _connectionString = string.IsNullOrEmpty(_alternativeFilePath)
                ? $"Filename={_fileSystemService.BuildFilePath(databaseName, Folder.None, Models.FileSystem.Directory.Data)};Password={constAesEncryptPassword}"
                : $"Filename={_alternativeFilePath}{databaseName};Password={constAesEncryptPassword}";
        }

        /// <summary>
        /// Stores the object to the specified collection.
        /// </summary>
        /// <exception cref="ArgumentNullException"></exception>
        /// <exception cref="ArgumentException"></exception>
        public void Store<T>(T objectToStore, string collectionName)
        {
            Preconditions.ThrowIfNull(objectToStore, nameof(objectToStore));
            Preconditions.ThrowIfStringIsNullOrWhiteSpace(collectionName, nameof(collectionName));

            lock (_liteDbLock)
            {
                // The database is opened for each call and disposed when the lock block ends, so
                // no handle stays open between calls.
                using var openDatabase = new LiteDatabase(_connectionString);
                // BsonAutoId.ObjectId makes Insert assign an ObjectId to documents whose id is
                // empty.
                var liteCollection = openDatabase.GetCollection<T>(collectionName, BsonAutoId.ObjectId);
                liteCollection.Insert(objectToStore);
            }
        }

        /// <summary>
        /// Replaces the object if the predicate matches in the specified collection.
        /// </summary>
        /// <exception cref="ArgumentNullException"></exception>
        /// <exception cref="ArgumentException"></exception>
        public void Replace<T>(T objectToStore, Expression<Func<T, bool>> predicate, string collectionName)
        {
            Preconditions.ThrowIfNull(objectToStore, nameof(objectToStore));
            Preconditions.ThrowIfNull(predicate, nameof(predicate));
            Preconditions.ThrowIfStringIsNullOrWhiteSpace(collectionName, nameof(collectionName));

            lock (_liteDbLock)
            {
                using var openDatabase = new LiteDatabase(_connectionString);
                var liteCollection = openDatabase.GetCollection<T>(collectionName, BsonAutoId.ObjectId);
                // Deleting before inserting keeps the new object from being removed by its own
                // predicate. If nothing matches, this is a plain insert; if several match, all of
                // them are replaced by the single object.
                liteCollection.DeleteMany(predicate);
                liteCollection.Insert(objectToStore);
            }
        }

        /// <summary>
        /// Replaces all objects that match the predicate in the specified collection.
        /// </summary>
        /// <exception cref="ArgumentNullException"></exception>
        /// <exception cref="ArgumentException"></exception>
#nullable enable
        public void Replace<T>(IEnumerable<T> objectsToStore, Func<T, Expression<Func<T, bool>>> predicate, string collectionName)
        {
            Preconditions.ThrowIfNull(objectsToStore, nameof(objectsToStore));
            Preconditions.ThrowIfNull(predicate, nameof(predicate));
            Preconditions.ThrowIfStringIsNullOrWhiteSpace(collectionName, nameof(collectionName));

            lock (_liteDbLock)
            {
                using var openDatabase = new LiteDatabase(_connectionString);
                var liteCollection = openDatabase.GetCollection<T>(collectionName, BsonAutoId.ObjectId);
                // All deletions run before the bulk insert, so no predicate can remove an object
                // that was just inserted. objectsToStore is enumerated twice, so it must yield the
                // same items each time.
                foreach (var obj in objectsToStore)
                {
                    liteCollection.DeleteMany(predicate(obj));
                }

                liteCollection.Insert(objectsToStore);
            }
        }
#nullable restore

        /// <summary>
        /// Updates the object in the specified collection
        /// </summary>
        /// <exception cref="ArgumentNullException"></exception>
        /// <exception cref="ArgumentException"></exception>
        public void Update<T>(T objectToUpdate, string collectionName)
            where T : ILocalId
        {
            Preconditions.ThrowIfNull(objectToUpdate, nameof(objectToUpdate));
            Preconditions.ThrowIfStringIsNullOrWhiteSpace(collectionName, nameof(collectionName));

            lock (_liteDbLock)
            {
                using var openDatabase = new LiteDatabase(_connectionString);
                var liteCollection = openDatabase.GetCollection<T>(collectionName, BsonAutoId.ObjectId);
                // The stored document is matched by its id. LiteDB returns false for an unknown
                // id, which is ignored here, so nothing is written and no error is raised.
                liteCollection.Update(objectToUpdate);
            }
        }

        /// <summary>
        /// Updates the objects that match the predicate with the given update statement in the specified collection.
        /// </summary>
        /// <exception cref="ArgumentNullException"></exception>
        /// <exception cref="ArgumentException"></exception>
        public void UpdateWithAction<T>(Action<T> updateStatement, Expression<Func<T, bool>> whereStatement, string collectionName)
        {
            Preconditions.ThrowIfNull(updateStatement, nameof(updateStatement));
            Preconditions.ThrowIfNull(whereStatement, nameof(whereStatement));
            Preconditions.ThrowIfStringIsNullOrWhiteSpace(collectionName, nameof(collectionName));

            lock (_liteDbLock)
            {
                using var openDatabase = new LiteDatabase(_connectionString);
                var liteCollection = openDatabase.GetCollection<T>(collectionName, BsonAutoId.ObjectId);
                // Each matched object is changed in memory by updateStatement and then written
                // back by its id.
                var objectsToUpdate = liteCollection.Find(whereStatement);
                foreach (var obj in objectsToUpdate)
                {
                    updateStatement(obj);
                    liteCollection.Update(obj);
                }
            }
        }

        /// <summary>
        /// Reads all objects from the specified collection.
        /// </summary>
        /// <exception cref="ArgumentException"></exception>
        public List<T> Read<T>(string collectionName)
        {
            Preconditions.ThrowIfStringIsNullOrWhiteSpace(collectionName, nameof(collectionName));

            try
            {
                lock (_liteDbLock)
                {
                    using var openDatabase = new LiteDatabase(_connectionString);
                    var liteCollection = openDatabase.GetCollection<T>(collectionName, BsonAutoId.ObjectId);
                    // The results are copied into a list while the database is still open, so the
                    // list is complete before the using block disposes it. An empty or missing
                    // collection gives an empty list.
                    return liteCollection.Query().ToList();
                }
            }
            catch (Exception ex)
            {
                // Only the read methods wrap failures, including opening the file with a wrong
                // password, in LiteDbServiceException, while the write methods let LiteDB
                // exceptions pass.
                throw new LiteDbServiceException(ex);
            }
        }

        /// <summary>
        /// Reads all objects that match the given search expression from the specified collection.
        /// </summary>
        /// <exception cref="ArgumentNullException"></exception>
        /// <exception cref="ArgumentException"></exception>
        public List<T> ReadWithFilter<T>(Expression<Func<T, bool>> whereStatement, string collectionName)
        {
            Preconditions.ThrowIfNull(whereStatement, nameof(whereStatement));
            Preconditions.ThrowIfStringIsNullOrWhiteSpace(collectionName, nameof(collectionName));

            try
            {
                lock (_liteDbLock)
                {
                    using var openDatabase = new LiteDatabase(_connectionString);
                    var liteCollection = openDatabase.GetCollection<T>(collectionName, BsonAutoId.ObjectId);
                    return liteCollection.Query().Where(whereStatement).ToList();
                }
            }
            catch (Exception ex)
            {
                throw new LiteDbServiceException(ex);
            }
        }

        /// <summary>
        /// Removes the given object from the specified collection.
        /// </summary>
        /// <exception cref="ArgumentNullException"></exception>
        /// <exception cref="ArgumentException"></exception>
        public void RemoveSingleEntry<T>(T objectToRemove, string collectionName)
            where T : ILocalId
        {
            Preconditions.ThrowIfNull(objectToRemove, nameof(objectToRemove));
            Preconditions.ThrowIfStringIsNullOrWhiteSpace(collectionName, nameof(collectionName));

            lock (_liteDbLock)
            {
                using var openDatabase = new LiteDatabase(_connectionString);
                var collection = openDatabase.GetCollection<T>(collectionName, BsonAutoId.ObjectId);
                // Deletes by LocalId alone, so any stored object with that id is removed even if
                // its other values differ.
                collection.Delete(objectToRemove.LocalId);
            }
        }

        /// <summary>
        /// Removes the objects that match the search expression from the specified collection.
        /// </summary>
        /// <exception cref="ArgumentNullException"></exception>
        /// <exception cref="ArgumentException"></exception>
        public void RemoveWithFilter<T>(Expression<Func<T, bool>> whereStatement, string collectionName)
            where T : ILocalId
        {
            Preconditions.ThrowIfNull(whereStatement, nameof(whereStatement));
            Preconditions.ThrowIfStringIsNullOrWhiteSpace(collectionName, nameof(collectionName));

            lock (_liteDbLock)
            {
                using var openDatabase = new LiteDatabase(_connectionString);
                var liteCollection = openDatabase.GetCollection<T>(collectionName, BsonAutoId.ObjectId);
                // Each match is removed by its LocalId, with one delete per object.
                var objectsToDelete = liteCollection.Find(whereStatement);
                foreach (var obj in objectsToDelete)
                {
                    liteCollection.Delete(obj.LocalId);
                }
            }
        }

        /// <summary>
        /// Removes all objects in the specified collection.
        /// </summary>
        /// <exception cref="ArgumentException"></exception>
        public void RemoveAll(string collectionName)
        {
            Preconditions.ThrowIfStringIsNullOrWhiteSpace(collectionName, nameof(collectionName));

            lock (_liteDbLock)
            {
                using var openDatabase = new LiteDatabase(_connectionString);
#pragma warning disable CS0618
                // The untyped collection deletes every document without needing a type. DeleteAll
                // is flagged obsolete by the library, so its warning is suppressed around this
                // line.
                openDatabase.GetCollection(collectionName, BsonAutoId.ObjectId).DeleteAll();
#pragma warning restore CS0618
            }
        }

        /// <summary>
        /// Deletes the database file.
        /// </summary>
        public void DeleteDatabaseFile()
        {
            // Mirrors the path choice made in the constructor, so the file deleted is the one the
            // connection string opens.
            if (string.IsNullOrEmpty(_alternativeFilePath))
            {
                var liteDbPath = _fileSystemService.BuildFilePath(_databaseName, Folder.None, Models.FileSystem.Directory.Data);
                var databaseFilePath = new Models.FileSystem.FilePath(_fileSystemInfo, liteDbPath);
                
                // Failures here arrive as FileException from the file-system service, while the
                // alternative branch below raises System.IO exceptions directly.
                _fileSystemService.DeleteFile(databaseFilePath);
            }
            else
            {
                System.IO.File.Delete($"{_alternativeFilePath}{_databaseName}");
            }
        }
    }
}
