// Stand-in for Java.Util.Locale (Mono.Android). A machine without a language (invariant culture) reads as
// Android's default locale, en-US.
using System.Globalization;

namespace Java.Util
{
    public class Locale
    {
        private readonly CultureInfo _culture;

        public Locale(CultureInfo culture)
        {
            _culture = culture;
        }

        public string ToLanguageTag() => string.IsNullOrEmpty(_culture.Name) ? "en-US" : _culture.Name;
    }
}
