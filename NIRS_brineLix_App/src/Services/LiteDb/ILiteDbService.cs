using System;
using System.Collections.Generic;
using System.Linq.Expressions;
using NIRS_brineLix_App.Models;

namespace NIRS_brineLix_App.Services.LiteDb {

    /// <summary>
    /// Each collectionName is one LiteDB collection; reads with the wrong T map documents onto the
    /// wrong type.
    /// </summary>
    public interface ILiteDbService {
        /// <summary>
        /// Store an object in the LiteDB
        /// </summary>
        /// <param name="objectToStore">Object to be stored, must have a ILocalId field!</param>
        /// <param name="collectionName">Name of the tabel</param>
        void Store<T>(T objectToStore, string collectionName);

        /// <summary>
        /// Replace an object identified by predicate with another one
        /// </summary>
        /// <param name="objectToStore">Object to be stored instead of the identified one</param>
        /// <param name="predicate">Identifier of the old object</param>
        /// <param name="collectionName">Name of the tabel</param>
        void Replace<T>(T objectToStore, Expression<Func<T, bool>> predicate, string collectionName);

        /// <summary>
        /// Replaces a list of objects identified by predicates with a list of others.
        /// </summary>
        /// <param name="objectsToStore">Enumerable of the objects to store instead of the identified ones.</param>
        /// <param name="predicate">Function returning the identifier of the old object. Will be called for each
        /// element in the objectsToStore Enumerable.</param>
        /// <param name="collectionName">Name of the table.</param>
        void Replace<T>(IEnumerable<T> objectsToStore, Func<T, Expression<Func<T, bool>>> predicate, string collectionName);

        /// <summary>
        /// Update the stored object, matching the Id!
        /// </summary>
        /// <param name="objectToUpdate">Object to be updated (identified by ID).</param>
        /// <param name="collectionName">Name of the tabel</param>
        void Update<T>(T objectToUpdate, string collectionName) where T : ILocalId;

        /// <summary>
        /// Applies updateStatement to each stored object that whereStatement matches, then saves
        /// them.
        /// </summary>
        void UpdateWithAction<T>(Action<T> updateStatement, Expression<Func<T, bool>> whereStatement, string collectionName);

        /// <summary>
        /// Read a collection of type T from the DB by its given name.
        /// </summary>
        /// <param name="collectionName">Name of the tabel</param>
        /// <returns>List with T objects.</returns>
        List<T> Read<T>(string collectionName);

        /// <summary>
        /// Read a collection of type T from the DB by its given name and filter it.
        /// </summary>
        /// <param name="whereStatement">filter</param>
        /// <param name="collectionName">Name of the tabel</param>
        /// <returns>List with T objects.</returns>
        List<T> ReadWithFilter<T>(Expression<Func<T, bool>> whereStatement, string collectionName);

        /// <summary>
        /// Delete a stored object in the LiteDB.
        /// </summary>
        /// <param name="objectToRemove">Object to be removed (identified by ID).</param>
        /// <param name="collectionName">Name of the tabel</param>
        void RemoveSingleEntry<T>(T objectToRemove, string collectionName) where T : ILocalId;

        /// <summary>
        /// Delete a stored object in the LiteDB matching the predicate.
        /// </summary>
        /// <param name="whereStatement">Where statement</param>
        /// <param name="collectionName">Name of the tabel</param>
        void RemoveWithFilter<T>(Expression<Func<T, bool>> whereStatement, string collectionName) where T : ILocalId;

        /// <summary>
        /// Remove an entire collection created in the LiteDB by its name.
        /// </summary>
        /// <param name="collectionName">Name to be removed.</param>
        void RemoveAll(string collectionName);

        /// <summary>
        /// Delete the live storage database so that a clean database is created at the next start.
        /// </summary>
        void DeleteDatabaseFile();
    }
}
