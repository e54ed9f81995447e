/*
 * Reads the preferred language from the current Android activity's configuration and returns its
 * first locale as a language tag, or null when the resources, configuration or locale list are
 * missing.
 */
using NIRS_brineLix_App.Services.Culture;

namespace NIRS_brineLix_App.Platform.ApplicationModel
{
    public class AppLanguage : IAppLanguage
    {
        public string GetPreferred()
        {
            var locales = Xamarin.Essentials.Platform.CurrentActivity.Resources?.Configuration?.Locales;

            return locales?.Get(0)?.ToLanguageTag();
        }

        public void OverridePrimaryLanguage(string languageTag)
        {
            Preconditions.ThrowIfStringIsNullOrWhiteSpace(languageTag, nameof(languageTag));
        }

        public void ResetResourceContext()
        {
        }
    }
}
