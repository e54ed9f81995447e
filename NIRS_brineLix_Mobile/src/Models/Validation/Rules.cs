using System;
using System.Text.RegularExpressions;

namespace NIRS_brineLix_Mobile.Models.Validation
{
    public class GreaterOrEqualRule<T> : IValidationRule<T> where T : IComparable<T>
    {
        private readonly T _minimum;

        public GreaterOrEqualRule(T minimum, string errorMessage)
        {
            _minimum = minimum;
            ErrorMessage = errorMessage;
        }

        public string ErrorMessage { get; }

        public bool Check(T value) => value != null && value.CompareTo(_minimum) >= 0;
    }

    public class LessOrEqualRule<T> : IValidationRule<T> where T : IComparable<T>
    {
        private readonly T _maximum;

        public LessOrEqualRule(T maximum, string errorMessage)
        {
            _maximum = maximum;
            ErrorMessage = errorMessage;
        }

        public string ErrorMessage { get; }

        public bool Check(T value) => value != null && value.CompareTo(_maximum) <= 0;
    }

    /// <summary>
    /// A null value is checked as empty text.
    /// </summary>
    public class RegexRule : IValidationRule<string>
    {
        private readonly Regex _regex;

        public RegexRule(string pattern, string errorMessage)
        {
            _regex = new Regex(pattern);
            ErrorMessage = errorMessage;
        }

        public string ErrorMessage { get; }

        public bool Check(string value) => _regex.IsMatch(value ?? string.Empty);
    }

    public class NeitherNullNorWhitespaceRule : IValidationRule<string>
    {
        public NeitherNullNorWhitespaceRule(string errorMessage)
        {
            ErrorMessage = errorMessage;
        }

        public string ErrorMessage { get; }

        public bool Check(string value) => !string.IsNullOrWhiteSpace(value);
    }
}
