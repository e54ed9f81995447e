/*
 * Keeps use cases in a session-scoped LiteDB store and, separately, records in the user's own
 * LiteDB database which use case identities belong to which spectrometer. Reading the use cases
 * for a spectrometer takes two steps: find the mapping document by hardware identifier in the user
 * database, then select the session use cases whose UseCaseIdentity is in that mapping's set. The
 * session service is created once in the constructor and shared by all calls, while a user
 * database service is created per call. The two stores are cleared independently, so a mapping can
 * remain after the session use cases are removed; the two-step read then returns an empty list.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using LiteDB;
using NIRS_brineLix_App.Factories.LiteDb;
using NIRS_brineLix_App.Models;
using NIRS_brineLix_App.Models.Spectrometer;
using NIRS_brineLix_App.Models.UseCase;
using NIRS_brineLix_App.Services.LiteDb;
using NIRS_brineLix_App.Models.User;

namespace NIRS_brineLix_App.Repositories.UseCase
{
    using User = NIRS_brineLix_App.Models.User.User;
    using UseCase = NIRS_brineLix_App.Models.UseCase.UseCase;
    using Spectrometer = NIRS_brineLix_App.Models.Spectrometer.Spectrometer;

    public class LocalUseCaseRepository : ILocalUseCaseRepository
    {
        /// <summary>
        /// A document stored in the user database that links one spectrometer's hardware identifier
        /// to the set of use case identities stored for it.
        /// </summary>
        private class SpectrometerToUseCasesMapping : ILocalId
        {
            /// <summary>
            /// Built as an expression tree rather than a delegate so it can be passed to the
            /// database service's filter and replace methods.
            /// </summary>
            public static Expression<Func<SpectrometerToUseCasesMapping, bool>> MappingBelongsToSpectrometerExpression(Spectrometer spectrometer)
            {
                return mapping => mapping.HardwareIdentifier == spectrometer.HardwareInfo.HardwareIdentifier;
            }

            public static Expression<Func<UseCase, bool>> UseCaseIsContainedInMappingExpression(SpectrometerToUseCasesMapping mapping)
            {
                // Matches session use cases by identity membership. A use case whose identity is
                // not in the set is excluded even if it was stored together with the others.
                return useCase => mapping.UseCaseIdentities.Contains(useCase.UseCaseIdentity);
            }

            public SpectrometerToUseCasesMapping(Spectrometer spectrometer, IEnumerable<UseCase> useCases)
            {
                Preconditions.ThrowIfNull(spectrometer, nameof(spectrometer));
                Preconditions.ThrowIfEnumerableIsNullOrContainsNullValues(useCases, nameof(useCases));

                HardwareIdentifier = spectrometer.HardwareInfo.HardwareIdentifier;
                // The HashSet drops duplicate identities. For example, three use cases where two
                // share the identity "x" yield a set of two entries.
                UseCaseIdentities = new HashSet<string>(useCases.Select(useCase => useCase.UseCaseIdentity));
            }

            /// <summary>
            /// Parameterless constructor used by LiteDB when it reads a mapping back. The
            /// properties are then filled through their private init accessors.
            /// </summary>
            [BsonCtor]
            private SpectrometerToUseCasesMapping()
            {
            }

            [BsonField("HardwareIdentifier")]
            public string HardwareIdentifier { get; private init; }

            [BsonField("UseCaseIdentities")]
            public HashSet<string> UseCaseIdentities { get; private init; }

            /// <summary>
            /// Document id of the mapping in the user database. The public constructor leaves it at
            /// 0.
            /// </summary>
            [BsonId]
            public int LocalId { get; private init; }
        }

        private const string useCaseCollectionName = "LocalUseCase";
        private const string mappingCollectionName = "UseCasesBySpectrometer";
        private readonly ILiteDbServiceFactory _liteDbServiceFactory;
        private readonly ILiteDbService _userSessionLiteDbService;

        public LocalUseCaseRepository(ILiteDbServiceFactory liteDbServiceFactory)
        {
            Preconditions.ThrowIfNull(liteDbServiceFactory, nameof(liteDbServiceFactory));

            _liteDbServiceFactory = liteDbServiceFactory;
            _userSessionLiteDbService = liteDbServiceFactory.CreateUserSessionLiteDbService();
        }

        public List<UseCase> ReadUseCases()
        {
            return _userSessionLiteDbService.Read<UseCase>(useCaseCollectionName);
        }

        public List<UseCase> ReadUseCases(Spectrometer spectrometer, User user)
        {
            Preconditions.ThrowIfNull(spectrometer, nameof(spectrometer));
            Preconditions.ThrowIfNull(user, nameof(user));

            // If more than one mapping matches the spectrometer, only the first is used. With no
            // mapping, an empty list is returned.
            var mapping = _liteDbServiceFactory.CreateUserLiteDbService(user)
                .ReadWithFilter<SpectrometerToUseCasesMapping>(
                    SpectrometerToUseCasesMapping.MappingBelongsToSpectrometerExpression(spectrometer),
                    mappingCollectionName)
                .FirstOrDefault();

            if (mapping is null)
            {
                return new List<UseCase>();
            }

            return GetMatchingUseCases(mapping);
        }

        private List<UseCase> GetMatchingUseCases(SpectrometerToUseCasesMapping mapping)
        {
            // The mapping comes from the user database, but the use cases are filtered from the
            // session store.
            return _userSessionLiteDbService.ReadWithFilter<UseCase>(
                SpectrometerToUseCasesMapping.UseCaseIsContainedInMappingExpression(mapping),
                useCaseCollectionName);
        }

        public void StoreUseCases(List<UseCase> useCases)
        {
            // Validation runs before the collection is cleared, so a null list or element leaves
            // the stored use cases untouched.
            Preconditions.ThrowIfEnumerableIsNullOrContainsNullValues(useCases, nameof(useCases));

            // Clearing first makes the stored set equal to the given list. Spectrometer mappings
            // in the user database are not changed.
            _userSessionLiteDbService.RemoveAll(useCaseCollectionName);

            foreach (var useCase in useCases)
            {
                _userSessionLiteDbService.Store(useCase, useCaseCollectionName);
            }
        }

        public void StoreUseCases(List<UseCase> useCases, Spectrometer spectrometer, User user)
        {
            Preconditions.ThrowIfNull(useCases, nameof(useCases));
            Preconditions.ThrowIfNull(spectrometer, nameof(spectrometer));
            Preconditions.ThrowIfNull(user, nameof(user));

            // Unlike the single-argument overload, this overload replaces only the matching use
            // cases via UseCase.EqualityExpression, so other use cases in the session store are
            // kept.
            _userSessionLiteDbService.Replace(
                useCases,
                useCase => UseCase.EqualityExpression(useCase),
                useCaseCollectionName);

            var userDbService = _liteDbServiceFactory.CreateUserLiteDbService(user);
            var mapping = new SpectrometerToUseCasesMapping(spectrometer, useCases);
            // The new mapping replaces any existing one for this spectrometer rather than merging
            // with it. After the call, only the identities in useCases are linked to the device.
            userDbService.Replace(
                mapping,
                SpectrometerToUseCasesMapping.MappingBelongsToSpectrometerExpression(spectrometer),
                mappingCollectionName);
        }

        public void RemoveAllUseCases()
        {
            // Only the session use cases are removed; the spectrometer mappings in the user
            // database stay in place.
            _userSessionLiteDbService.RemoveAll(useCaseCollectionName);
        }
    }
}
