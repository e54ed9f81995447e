/*
 * Reads and switches the app's display culture. The default comes from the preferred language of
 * the injected language source. Setting the current culture resolves the requested culture to a
 * .NET CultureInfo. It then applies it, in order, to the process-wide thread defaults, the
 * generated resource lookup and the language source. Failures are rethrown as culture-specific
 * exceptions.
 */
using System;
using System.Globalization;
using NIRS_brineLix_App.Exceptions.Culture;
using NIRS_brineLix_App.Localization;
using NIRS_brineLix_App.Models.Culture;

namespace NIRS_brineLix_App.Services.Culture
{
    /// <summary>
    /// Implementation of the culture service.
    /// </summary>
    public class CultureService : ICultureService
    {
        private readonly IAppLanguage _appLanguage;

        public CultureService(IAppLanguage appLanguage)
        {
            Preconditions.ThrowIfNull(appLanguage, nameof(appLanguage));

            _appLanguage = appLanguage;
        }

        /// <inheritdoc />
        public ReducedCulture? DefaultAppCulture
        {
            get
            {
                var preferred = _appLanguage.GetPreferred();

                // No preferred language yields null, while an unknown language name makes
                // GetCultureInfo throw here without being wrapped.
                return preferred != null
                    ? new ReducedCulture(CultureInfo.GetCultureInfo(preferred))
                    : null;
            }
        }

        /// <inheritdoc />
        public ReducedCulture CurrentAppCulture
        {
            // A new wrapper is built on each read from the UI culture of the calling thread.
            get => new ReducedCulture(CultureInfo.CurrentUICulture);
            set
            {
                Preconditions.ThrowIfNull(value, nameof(value));

                var cultureInfo = GetCultureInfo(value);
                SetCurrentCulture(cultureInfo);
            }
        }

        private CultureInfo GetCultureInfo(ReducedCulture culture)
        {
            try
            {
                // An unknown culture name throws CultureNotFoundException, which is reported as
                // UnsupportedCultureException carrying the requested culture.
                return CultureInfo.GetCultureInfo(culture.CultureIdentity);
            }
            catch (Exception ex)
            {
                throw new UnsupportedCultureException(culture, ex);
            }
        }

        private void SetCurrentCulture(CultureInfo cultureInfo)
        {
            try
            {
                // If a later step throws, the assignments already made stay in effect, and the
                // failure is wrapped together with the target culture.
                CultureInfo.DefaultThreadCurrentUICulture = cultureInfo;
                CultureInfo.DefaultThreadCurrentCulture = cultureInfo;
                AppResources.Culture = cultureInfo;
                _appLanguage.OverridePrimaryLanguage(cultureInfo.Name);
                _appLanguage.ResetResourceContext();
            }
            catch (Exception ex)
            {
                throw new InvalidCultureException(cultureInfo, ex);
            }
        }
    }
}
