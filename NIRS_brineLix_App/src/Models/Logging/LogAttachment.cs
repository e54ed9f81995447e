/*
 * Base for log attachments, which the writers skip when IsValid returns false.
 */
using JetBrains.Annotations;

namespace NIRS_brineLix_App.Models.Logging
{
    [PublicAPI]
    public abstract class LogAttachment
    {
        public abstract bool IsValid();
    }
}
