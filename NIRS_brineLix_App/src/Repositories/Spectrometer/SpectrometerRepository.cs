/*
 * Keeps per-user spectrometer data in two stores: the default spectrometer's hardware identifier
 * goes into user-scoped preferences under one fixed key, and the known spectrometers go into a
 * collection in the user's LiteDB database. Each database call asks the factory for a new user
 * database service, so no connection state is held between calls. Adding or updating first removes
 * any stored entry with the same hardware identifier and then stores a fresh copy. As a result,
 * entries written through this path are keyed by hardware identifier.
 */
using System.Collections.Generic;
using System.Linq;
using NIRS_brineLix_App.Factories.LiteDb;
using NIRS_brineLix_App.Models.Spectrometer;
using NIRS_brineLix_App.Services.Preferences;
using NIRS_brineLix_App.Models.User;

namespace NIRS_brineLix_App.Repositories.Spectrometer
{
    using User = NIRS_brineLix_App.Models.User.User;
    public class SpectrometerRepository : ISpectrometerRepository
    {
        /// <summary>
        /// Name of the collection in the user's database that holds every known spectrometer record
        /// read, added or deleted here.
        /// </summary>
        private const string collectionName = "LocalSpectrometer";
        private readonly ILiteDbServiceFactory _liteDbServiceFactory;
        private readonly IPreferences _preferences;

        public SpectrometerRepository(ILiteDbServiceFactory liteDbServiceFactory, IPreferences preferencesService)
        {
            Preconditions.ThrowIfNull(liteDbServiceFactory, nameof(liteDbServiceFactory));
            Preconditions.ThrowIfNull(preferencesService, nameof(preferencesService));

            _liteDbServiceFactory = liteDbServiceFactory;
            _preferences = preferencesService;
        }

        public string? GetHardwareIdentifierOfDefaultSpectrometer(User user)
        {
            Preconditions.ThrowIfNull(user, nameof(user));
            // The null default makes the method return null when the user has no default
            // spectrometer stored. This key must match the one used by the setter below.
            return _preferences.Load("DefaultSpectrometerId", (string?)null, user);
        }

        public void SetHardwareIdentifierOfDefaultSpectromter(string? identifier, User user)
        {
            Preconditions.ThrowIfNull(user, nameof(user));
            // The identifier is nullable, so a null identifier is passed on to the preferences
            // store under the same key the getter reads.
            _preferences.Store("DefaultSpectrometerId", identifier, user);
        }

        public bool IsKnownSpectrometer(Models.Spectrometer.Spectrometer spectrometer, User user)
        {
            Preconditions.ThrowIfNull(spectrometer, nameof(spectrometer));
            Preconditions.ThrowIfNull(user, nameof(user));
            // Reads the whole collection on each call and compares in memory with ==, so the
            // result depends on how the spectrometer types define equality. No database filter is
            // applied.
            return GetKnownSpectrometers(user).Any(knownSpectrometer => knownSpectrometer == spectrometer);
        }

        public List<KnownSpectrometer> GetKnownSpectrometers(User user)
        {
            Preconditions.ThrowIfNull(user, nameof(user));
            // Returns every record in the collection for this user; an empty collection gives an
            // empty list.
            return _liteDbServiceFactory.CreateUserLiteDbService(user).Read<KnownSpectrometer>(collectionName);
        }

        public void AddOrUpdateKnownSpectrometer(KnownSpectrometer knownSpectrometer, User user)
        {
            Preconditions.ThrowIfNull(knownSpectrometer, nameof(knownSpectrometer));
            Preconditions.ThrowIfNull(user, nameof(user));

            var dbService = _liteDbServiceFactory.CreateUserLiteDbService(user);
            // Removing by hardware identifier before storing turns the method into an upsert. For
            // example, re-adding a device with identifier "A" replaces the old "A" entry instead
            // of adding a second one.
            dbService.RemoveWithFilter<KnownSpectrometer>(s => s.HardwareInfo.HardwareIdentifier == knownSpectrometer.HardwareInfo.HardwareIdentifier, collectionName);
            // Whatever subtype the caller passes, the stored record is a KnownNirSpectrometer
            // built only from the hardware info, capabilities and connection info. Any other state
            // on the argument is not saved.
            KnownSpectrometer newKnownSpectrometer = new KnownNirSpectrometer(knownSpectrometer.HardwareInfo, knownSpectrometer.HardwareCapabilities, knownSpectrometer.ConnectionInfo);
            dbService.Store(newKnownSpectrometer, collectionName);
        }

        public void DeleteKnownSpectrometer(KnownSpectrometer knownSpectrometer, User user)
        {
            Preconditions.ThrowIfNull(knownSpectrometer, nameof(knownSpectrometer));
            Preconditions.ThrowIfNull(user, nameof(user));

            // Unlike the add method, deletion goes by the entry object itself rather than by a
            // hardware identifier filter.
            _liteDbServiceFactory.CreateUserLiteDbService(user).RemoveSingleEntry(knownSpectrometer, collectionName);

        }
    }
}
