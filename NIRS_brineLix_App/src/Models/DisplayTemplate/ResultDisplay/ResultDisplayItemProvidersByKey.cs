/*
 * Lookup from a result key to the provider that builds its display item. The content provider uses
 * Count to size its position array. Build passes the nested Builder's dictionary on without
 * copying it.
 */
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;

namespace NIRS_brineLix_App.Models.DisplayTemplate.ResultDisplay
{
    public class ResultDisplayItemProvidersByKey : IResultDisplayItemProvidersByKey
    {
        private readonly Dictionary<string, IResultDisplayItemProvider> _providersByKey;

        private ResultDisplayItemProvidersByKey(Dictionary<string, IResultDisplayItemProvider> providersByKey)
        {
            _providersByKey = providersByKey;
        }

        public static ResultDisplayItemProvidersByKey Empty => new ResultDisplayItemProvidersByKey(new Dictionary<string, IResultDisplayItemProvider>());

        public int Count => _providersByKey.Count;

        public bool TryGetProvider(string key, [MaybeNullWhen(false)] out IResultDisplayItemProvider provider)
        {
            Preconditions.ThrowIfNull(key, nameof(key));

            return _providersByKey.TryGetValue(key, out provider);
        }

        public class Builder
        {
            private readonly Dictionary<string, IResultDisplayItemProvider> _providersByKey;

            public Builder()
            {
                _providersByKey = new Dictionary<string, IResultDisplayItemProvider>();
            }

            /// <summary>
            /// Equals the number of distinct keys added so far. Re-adding an existing key replaces
            /// its provider without raising this value. Example: adding a, b, then a again leaves
            /// Position at 2.
            /// </summary>
            public int Position => _providersByKey.Count;

            public Builder Add(string key, IResultDisplayItemProvider provider)
            {
                Preconditions.ThrowIfStringIsNullOrWhiteSpace(key, nameof(key));
                Preconditions.ThrowIfNull(provider, nameof(provider));

                // Overwrites on a duplicate key instead of throwing.
                _providersByKey[key] = provider;

                return this;
            }

            public ResultDisplayItemProvidersByKey Build() => new ResultDisplayItemProvidersByKey(_providersByKey);
        }
    }
}
