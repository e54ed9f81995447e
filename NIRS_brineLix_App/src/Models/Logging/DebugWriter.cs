/*
 * Exposes chained Write methods that each return this same instance, so a whole log entry can be
 * written in one expression. The properties and attachments methods walk their inputs with the
 * same filtering as LogStringBuilder.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Linq;

using NIRS_brineLix_App.Extensions;

using JetBrains.Annotations;

namespace NIRS_brineLix_App.Models.Logging
{
    [PublicAPI]
    public class DebugWriter
    {
        [SuppressMessage("Design", "CA1822:Mark members as static", Justification = "We can't make the method static due to the fluent design pattern.")]
        public DebugWriter WriteLogLevel(LogLevel logLevel)
        {
            // Returning this lets the next Write call chain directly onto the result.
            return this;
        }

        [SuppressMessage("Design", "CA1822:Mark members as static", Justification = "We can't make the method static due to the fluent design pattern.")]
        public DebugWriter WriteCaller(string caller)
        {
            return this;
        }

        [SuppressMessage("Design", "CA1822:Mark members as static", Justification = "We can't make the method static due to the fluent design pattern.")]
        public DebugWriter WriteMessage(string message)
        {
            return this;
        }

        [SuppressMessage("Design", "CA1822:Mark members as static", Justification = "We can't make the method static due to the fluent design pattern.")]
        public DebugWriter WriteException(Exception ex)
        {
            return this;
        }

        [SuppressMessage("Design", "CA1822:Mark members as static", Justification = "We can't make the method static due to the fluent design pattern.")]
        public DebugWriter WriteLogProperties(LogProperties? logProperties)
        {
            // ToDictionary returns a copy that also carries the Sender entry, so the callback sees
            // every stored property plus the sender; null properties skip the walk.
            logProperties?.ToDictionary().ForEach(property =>
            {
            });

            return this;
        }

        [SuppressMessage("Design", "CA1822:Mark members as static", Justification = "We can't make the method static due to the fluent design pattern.")]
        public DebugWriter WriteLogAttachments(params LogAttachment?[]? logAttachments)
        {
            // A null array, null entries and attachments whose IsValid returns false are filtered
            // out before the callback runs.
            logAttachments?.WhereNotNull()
                .Where(attachment => attachment.IsValid())
                .ForEach(logAttachment =>
                {
                });

            return this;
        }
    }
}
