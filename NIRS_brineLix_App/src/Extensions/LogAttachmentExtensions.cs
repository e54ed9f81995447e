/*
 * Converts app log attachments to App Center crash-report attachments, returning null for invalid
 * attachments or unsupported types.
 */
using Microsoft.AppCenter.Crashes;
using NIRS_brineLix_App.Models.Logging;

namespace NIRS_brineLix_App.Extensions
{
    public static class LogAttachmentExtensions
    {
        public static ErrorAttachmentLog ToErrorAttachmentLog(this LogAttachment @this)
        {
            Preconditions.ThrowIfNull(@this, nameof(@this));
            if (!@this.IsValid())
            {
                return null;
            }

            // Only the text and binary subclasses map; any other LogAttachment subtype yields
            // null, so callers must skip null results.
            switch (@this)
            {
                case TextLogAttachment text:
                    return ErrorAttachmentLog.AttachmentWithText(text.Text, text.FileName);
                case BinaryLogAttachment binary:
                    return ErrorAttachmentLog.AttachmentWithBinary(binary.Data, binary.FileName, binary.ContentType);
                default:
                    return null;
            }
        }
    }
}
