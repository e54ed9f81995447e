using NIRS_brineLix_App.Models.DisplayTemplate.ResultStyle;

namespace NIRS_brineLix_Mobile.Models.ResultDisplay
{
    /// <summary>
    /// The styles of a result's key and value.
    /// </summary>
    public class ResultDisplayStyle
    {
        private ResultDisplayStyle(ResultStyle key, ResultStyle value)
        {
            Key = key;
            Value = value;
        }

        public static ResultDisplayStyle From(ResultStyle key, ResultStyle value) => new ResultDisplayStyle(key, value);

        public ResultStyle Key { get; }

        public ResultStyle Value { get; }
    }
}
