namespace NIRS_brineLix_App.Models.DataEvaluation
{
    /// <summary>
    /// An error reported while evaluating measurement or calibration data.
    /// </summary>
    public class DataEvaluationError
    {
        public DataEvaluationError(string errorIdentifier, string errorMessage)
        {
            ErrorIdentifier = Preconditions.ThrowIfNull(errorIdentifier, nameof(errorIdentifier));
            ErrorMessage = Preconditions.ThrowIfNull(errorMessage, nameof(errorMessage));
        }

        public string ErrorIdentifier { get; }

        public string ErrorMessage { get; }

        public override string ToString() => ErrorMessage;
    }
}
