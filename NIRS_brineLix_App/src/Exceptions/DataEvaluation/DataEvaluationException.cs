/*
 * Exception that carries a DataEvaluationError; unlike the ErrorException types, it derives
 * directly from Exception and uses the error's identifier as its message.
 */
using System;
using NIRS_brineLix_App.Models.DataEvaluation;

namespace NIRS_brineLix_App.Exceptions.DataEvaluation
{
    public class DataEvaluationException : Exception
    {
        public DataEvaluationException(DataEvaluationError error, Exception innerException)
            : base(error.ErrorIdentifier, innerException)
        {
            Preconditions.ThrowIfNull(error, nameof(error));
            Error = error;
        }

        public DataEvaluationError Error { get; }
    }
}
