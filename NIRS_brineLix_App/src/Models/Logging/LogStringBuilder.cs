/*
 * Builds one log line by appending labelled segments through chained calls, each segment ending in
 * ", ", and ToString returns the text so far. For example, AddMessage("x") followed by
 * AddCaller("y") gives "Message: x, Caller: y, ".
 */
using System.Linq;
using System.Text;

using NIRS_brineLix_App.Extensions;

using JetBrains.Annotations;

namespace NIRS_brineLix_App.Models.Logging
{
    [PublicAPI]
    public class LogStringBuilder
    {
        private readonly StringBuilder _stringBuilder = new StringBuilder();

        public LogStringBuilder AddMessage(string message)
        {
            _stringBuilder.Append("Message: " + message + ", ");

            return this;
        }

        public LogStringBuilder AddCaller(string caller)
        {
            _stringBuilder.Append("Caller: " + caller + ", ");

            return this;
        }

        public LogStringBuilder AddLogProperties(LogProperties? logProperties)
        {
            // ToDictionary always adds the sender, so a non-null properties object contributes at
            // least a "Sender: ..." segment.
            logProperties?.ToDictionary().ForEach(property =>
            {
                _stringBuilder.Append(property.Key + ": " + property.Value + ", ");
            });

            return this;
        }

        public LogStringBuilder AddLogAttachments(params LogAttachment?[]? logAttachments)
        {
            logAttachments?.WhereNotNull()
                .Where(attachment => attachment.IsValid())
                .ForEach(attachment =>
                {
                    // Uses the attachment's ToString, so text attachments show their text and
                    // binary ones show their concatenated byte values.
                    _stringBuilder.Append(string.Format("Attachment: {0}, ", attachment));
                });

            return this;
        }

        public override string ToString()
        {
            return _stringBuilder.ToString();
        }
    }
}
