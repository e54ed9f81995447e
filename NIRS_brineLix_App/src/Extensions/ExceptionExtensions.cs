/*
 * Collects logging extras from an exception and all of its inner exceptions; each one that
 * implements a populator interface adds attachments or properties, visited from the outermost
 * exception inward.
 */
using System;
using System.Linq;
using NIRS_brineLix_App.Models.Collections;
using NIRS_brineLix_App.Models.Logging;

namespace NIRS_brineLix_App.Extensions
{
    public static class ExceptionExtensions
    {
        public static LogAttachment[] GetLogAttachments(this Exception @this)
        {
            if (@this == null)
            {
                return Array.Empty<LogAttachment>();
            }

            var logAttachments = new AddOnlyCollection<LogAttachment>();
            // Only InnerException is followed, so for an AggregateException just its first inner
            // exception is visited, not its siblings.
            for (var exception = @this; exception != null; exception = exception.InnerException)
            {
                if (exception is ILogAttachmentsPopulator logAttachmentsPopulator)
                {
                    logAttachmentsPopulator.Populate(logAttachments);
                }
            }

            return logAttachments.ToArray();
        }

        public static LogProperties GetLogProperties(this Exception @this)
        {
            // Starts from the app-wide properties, so a null exception still yields them;
            // populators along the chain then add to this same object.
            var logProperties = LogUtils.AppProperties;
            if (@this == null)
            {
                return logProperties;
            }

            for (var exception = @this; exception != null; exception = exception.InnerException)
            {
                if (exception is ILogPropertiesPopulator logPropertiesPopulator)
                {
                    logPropertiesPopulator.Populate(logProperties);
                }
            }

            return logProperties;
        }
    }
}
