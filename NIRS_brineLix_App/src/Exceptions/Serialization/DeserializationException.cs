/*
 * Reports a failed deserialization under APP0001 and keeps the raw input text in Value. When
 * Populate runs, that text is added to the log attachments as a text attachment named value.json,
 * so the input that failed can be logged with the error.
 */
using NIRS_brineLix_App.Models.Collections;
using NIRS_brineLix_App.Models.Error;
using NIRS_brineLix_App.Models.Logging;

namespace NIRS_brineLix_App.Exceptions.Serialization
{
    public class DeserializationException : ErrorException, ILogAttachmentsPopulator
    {
        public DeserializationException(string value)
            : this(value, null)
        {
        }

        public DeserializationException(string value, System.Exception innerException)
            : base(ErrorIdentifier.APP0001_General_Deserialization, innerException)
        {
            Preconditions.ThrowIfNull(value, nameof(value));

            this.Value = value;
        }

        public string Value { get; }

        public void Populate(AddOnlyCollection<LogAttachment> logAttachments)
        {
            logAttachments.Add(new TextLogAttachment(Value, "value.json"));
        }
    }
}
