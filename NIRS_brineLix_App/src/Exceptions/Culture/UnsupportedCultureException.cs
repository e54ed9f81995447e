/*
 * Signals that a ReducedCulture has no supported language, under error APP4502, keeps that culture
 * in Culture, and copies it into the given log properties when Populate is called.
 */
using NIRS_brineLix_App.Models.Culture;
using NIRS_brineLix_App.Models.Error;
using NIRS_brineLix_App.Models.Logging;

namespace NIRS_brineLix_App.Exceptions.Culture
{
    public class UnsupportedCultureException : ErrorException, ILogPropertiesPopulator
    {
        public UnsupportedCultureException(ReducedCulture culture)
            : this(culture, null)
        {
        }

        public UnsupportedCultureException(ReducedCulture culture, System.Exception innerException)
            : base(ErrorIdentifier.APP4502_Culture_UnsupportedLanguage, innerException, culture?.ToString())
        {
            Preconditions.ThrowIfNull(culture, nameof(culture));

            this.Culture = culture;
        }

        public ReducedCulture Culture { get; }

        public void Populate(LogProperties logProperties)
        {
            logProperties.AddCulture(this.Culture);
        }
    }
}
