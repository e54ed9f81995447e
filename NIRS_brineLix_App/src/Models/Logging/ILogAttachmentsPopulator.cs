/*
 * Implementations add attachments to a log entry through an add-only collection.
 */
using NIRS_brineLix_App.Models.Collections;

namespace NIRS_brineLix_App.Models.Logging
{
    public interface ILogAttachmentsPopulator
    {
        void Populate(AddOnlyCollection<LogAttachment> logAttachments);
    }
}
