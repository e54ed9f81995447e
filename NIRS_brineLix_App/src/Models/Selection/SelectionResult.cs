/*
 * Wraps an optional chosen item; HasResult is true exactly when Result is not null, and the
 * attribute tells nullability analysis so.
 */
using System.Diagnostics.CodeAnalysis;

namespace NIRS_brineLix_App.Models.Selection
{
    public class SelectionResult<T> where T : class
    {
        public SelectionResult(T result)
        {
            HasResult = result != null;
            Result = result;
        }


        [MemberNotNullWhen(true, nameof(Result))]
        public bool HasResult { get; }

        public T Result { get; }
    }
}
