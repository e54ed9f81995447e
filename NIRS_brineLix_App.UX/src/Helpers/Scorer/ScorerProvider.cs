/*
 * Keeps one scorer per use-case identity, built by the scorer factory from a manifest and held
 * until the base cache is cleared. Register, Get and ClearCache all take the same single-slot
 * semaphore, so only one of them touches the dictionary at a time. Register keeps the cached
 * scorer when the manifest reports it belongs to the same scorer and otherwise builds a new one. A
 * null manifest stores a null entry, and a factory failure is logged and shown while any earlier
 * entry stays in place.
 */
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using NIRS_brineLix_App.Factories.Scorer;
using NIRS_brineLix_App.Models.Hardware;
using NIRS_brineLix_App.Models.Scorer;
using NIRS_brineLix_App.UX.Helpers.Exception;
using NIRS_brineLix_App.UX.Helpers.User;

namespace NIRS_brineLix_App.UX.Helpers.Scorer
{
    public class ScorerProvider : Cache, IScorerProvider
    {
        private readonly IExceptionHelper _exceptionHelper;
        private readonly IScorerFactory _scorerFactory;

        private readonly SemaphoreSlim _semaphore;
        private readonly Dictionary<string, IScorer> _scorers;

        public ScorerProvider(IExceptionHelper exceptionHelper, IScorerFactory scorerFactory,
            IUserManager userManager) : base(userManager)
        {
            Preconditions.ThrowIfNull(exceptionHelper, nameof(exceptionHelper));
            Preconditions.ThrowIfNull(scorerFactory, nameof(scorerFactory));

            _exceptionHelper = exceptionHelper;
            _scorerFactory = scorerFactory;

            _scorers = new Dictionary<string, IScorer>();
            _semaphore = new SemaphoreSlim(1, 1);
        }

        public async Task Register(string useCaseIdentity, ScorerManifest scorerManifest)
        {
            try
            {
                await _semaphore.WaitAsync();

                if (scorerManifest == null)
                    _scorers[useCaseIdentity] = null;
                else if (!_scorers.TryGetValue(useCaseIdentity, out var scorer) ||
                         !scorerManifest.IsAssociatedWithSameScorer(scorer))
                    try
                    {
                        var newScorer = await _scorerFactory.Get(scorerManifest);
                        _scorers[useCaseIdentity] = newScorer;
                    }
                    catch (System.Exception e)
                    {
                        await _exceptionHelper.LogExceptionAndShowDialog(e, nameof(Register));
                        //No scorer for current user, leave it null
                    }
            }
            finally
            {
                _semaphore.Release();
            }
        }

        public async Task<IScorer> Get(string useCaseIdentity)
        {
            await _semaphore.WaitAsync();
            // A missing key leaves scorer at its default, so Get returns null both for
            // unregistered identities and for ones registered with a null manifest.
            _scorers.TryGetValue(useCaseIdentity, out var scorer);
            _semaphore.Release();
            return scorer;
        }

        public override void ClearCache()
        {
            // Waits synchronously because the override returns void; it blocks until a running
            // Register, including its awaited factory call, has released the semaphore.
            _semaphore.Wait();
            _scorers.Clear();
            _semaphore.Release();
        }
    }
}
