/*
 * Reports an unsupported language under APP4501_Culture_InvalidLanguage, keeps the rejected
 * CultureInfo, and adds it to the log properties when the exception chain is logged.
 */
using System;
using System.Globalization;
using NIRS_brineLix_App.Models.Error;
using NIRS_brineLix_App.Models.Logging;

namespace NIRS_brineLix_App.Exceptions.Culture
{
    public class InvalidCultureException : ErrorException, ILogPropertiesPopulator
    {
        public InvalidCultureException(CultureInfo cultureInfo) 
            : this(cultureInfo, null)
        {
        }

        /// <summary>
        /// The native name becomes the error's single argument, and ?. keeps a null culture from
        /// failing in this base call before the precondition check below runs.
        /// </summary>
        public InvalidCultureException(CultureInfo cultureInfo, Exception innerException) 
            : base(ErrorIdentifier.APP4501_Culture_InvalidLanguage, innerException, cultureInfo?.NativeName)
        {
            Preconditions.ThrowIfNull(cultureInfo, nameof(cultureInfo));
            CultureInfo = cultureInfo;
        }

        public CultureInfo CultureInfo { get; }

        public void Populate(LogProperties logProperties)
        {
            logProperties.AddCultureInfo(CultureInfo);
        }
    }
}
