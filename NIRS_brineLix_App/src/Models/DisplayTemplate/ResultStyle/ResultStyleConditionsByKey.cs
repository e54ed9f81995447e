/*
 * Groups style conditions under result keys. The Builder keeps one per-key conditions builder,
 * creates it the first time a key is used, and on Build turns each into a finished conditions set
 * in a new dictionary. Count is the total number of conditions over all keys, which the content
 * provider uses as the size of its position-indexed array.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;

namespace NIRS_brineLix_App.Models.DisplayTemplate.ResultStyle
{
    public class ResultStyleConditionsByKey : IResultStyleConditionsByKey
    {
        private readonly Dictionary<string, IResultStyleConditions> _conditionsByKey;

        private ResultStyleConditionsByKey(Dictionary<string, IResultStyleConditions> conditionsByKey)
        {
            _conditionsByKey = conditionsByKey;

            // Computed once here, since this class never changes the dictionary after
            // construction. Example: keys with 2 and 3 conditions give a Count of 5.
            Count = _conditionsByKey.Values.Sum(conditionsSet => conditionsSet.Count);
        }

        public static ResultStyleConditionsByKey Empty => new ResultStyleConditionsByKey(new Dictionary<string, IResultStyleConditions>());

        public int Count { get; }

        public bool TryGetConditions(string key, [MaybeNullWhen(false)] out IResultStyleConditions conditions)
        {
            Preconditions.ThrowIfNull(key, nameof(key));

            return _conditionsByKey.TryGetValue(key, out conditions);
        }

        public class Builder
        {
            private readonly Dictionary<string, ResultStyleConditions.Builder> _conditionsBuilderByKey;

            public Builder()
            {
                _conditionsBuilderByKey = new Dictionary<string, ResultStyleConditions.Builder>();
            }

            /// <summary>
            /// Starts at zero and increases by one on every Add call, whichever key it used.
            /// </summary>
            public int NextIndex { get; private set; }

            public Builder Add(string key, IResultStyleCondition condition)
            {
                Preconditions.ThrowIfStringIsNullOrWhiteSpace(key, nameof(key));
                Preconditions.ThrowIfNull(condition, nameof(condition));

                if (!_conditionsBuilderByKey.ContainsKey(key))
                {
                    _conditionsBuilderByKey.Add(key, new ResultStyleConditions.Builder());
                }

                _conditionsBuilderByKey[key].Add(condition);

                NextIndex += 1;

                return this;
            }

            public ResultStyleConditionsByKey Build() => new ResultStyleConditionsByKey(_conditionsBuilderByKey.ToDictionary(entry => entry.Key, entry => (IResultStyleConditions)entry.Value.Build()));
        }
    }
}
