/*
 * Holds an ordered sequence of result style conditions that callers can only count and enumerate;
 * the nested builder appends conditions in call order and Build wraps the collected list.
 */
using System.Collections;
using System.Collections.Generic;

namespace NIRS_brineLix_App.Models.DisplayTemplate.ResultStyle
{
    public class ResultStyleConditions : IResultStyleConditions
    {
        /// <summary>
        /// Each access creates a new instance with its own empty list.
        /// </summary>
        public static ResultStyleConditions Empty => new ResultStyleConditions(new List<IResultStyleCondition>());

        private readonly List<IResultStyleCondition> _conditions;

        private ResultStyleConditions(List<IResultStyleCondition> conditions)
        {
            _conditions = conditions;
        }

        public int Count => _conditions.Count;

        public IEnumerator<IResultStyleCondition> GetEnumerator()
        {
            return _conditions.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        public class Builder
        {
            private readonly List<IResultStyleCondition> _conditions;

            public Builder()
            {
                _conditions = new List<IResultStyleCondition>();
            }

            /// <summary>
            /// Gives the position the next added condition will take, e.g. 0 before any Add and 2
            /// after two.
            /// </summary>
            public int NextIndex => _conditions.Count;

            public Builder Add(IResultStyleCondition condition)
            {
                // Null conditions are rejected before they reach the list.
                Preconditions.ThrowIfNull(condition, nameof(condition));
                _conditions.Add(condition);
                return this;
            }

            public ResultStyleConditions Build()
            {
                // The builder's list is passed on without copying, so conditions added after Build
                // also appear in the built instance.
                return new ResultStyleConditions(_conditions);
            }
        }
    }
}
