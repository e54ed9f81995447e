/*
 * Read-only lookup from a result key to its characteristics, filled through the nested Builder and
 * enumerable as key/value pairs. Build hands the builder's own dictionary to the new instance
 * without copying it. Further Add calls on the same builder therefore also change every instance
 * already built from it.
 */
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;

namespace NIRS_brineLix_App.Models.DisplayTemplate.ResultCharacteristics
{
    public class ResultCharacteristicsByKey : IEnumerable<KeyValuePair<string, IResultCharacteristics>>
    {
        private readonly Dictionary<string, IResultCharacteristics> _characteristicsByKey;

        private ResultCharacteristicsByKey(Dictionary<string, IResultCharacteristics> characteristicsByKey)
        {
            _characteristicsByKey = characteristicsByKey;
        }

        /// <summary>
        /// Each access creates a new, separate empty instance.
        /// </summary>
        public static ResultCharacteristicsByKey Empty => new ResultCharacteristicsByKey(new Dictionary<string, IResultCharacteristics>());

        public int Count => _characteristicsByKey.Count;

        public bool TryGetCharacteristics(string key, [MaybeNullWhen(false)] out IResultCharacteristics characteristics)
        {
            Preconditions.ThrowIfNull(key, nameof(key));

            return _characteristicsByKey.TryGetValue(key, out characteristics);
        }

        public IEnumerator<KeyValuePair<string, IResultCharacteristics>> GetEnumerator() => _characteristicsByKey.GetEnumerator();

        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();

        public class Builder
        {
            private readonly Dictionary<string, IResultCharacteristics> _characteristicsByKey;

            public Builder()
            {
                _characteristicsByKey = new Dictionary<string, IResultCharacteristics>();
            }

            public Builder Add(string key, IResultCharacteristics characteristics)
            {
                Preconditions.ThrowIfStringIsNullOrWhiteSpace(key, nameof(key));
                Preconditions.ThrowIfNull(characteristics, nameof(characteristics));

                // The indexer overwrites, so adding a key twice keeps only the last
                // characteristics instead of throwing.
                _characteristicsByKey[key] = characteristics;

                return this;
            }

            public ResultCharacteristicsByKey Build() => new ResultCharacteristicsByKey(_characteristicsByKey);
        }
    }
}
