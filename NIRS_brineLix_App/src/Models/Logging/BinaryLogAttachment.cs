/*
 * A log attachment that holds raw bytes together with a file name and a content type.
 */
using System.Diagnostics.CodeAnalysis;
using System.Linq;

using JetBrains.Annotations;

namespace NIRS_brineLix_App.Models.Logging
{
    [PublicAPI]
    public class BinaryLogAttachment : LogAttachment
    {
        public BinaryLogAttachment(byte[] data, string fileName, string contentType)
        {
            Data = data;
            FileName = fileName;
            ContentType = contentType;
        }

        public byte[]? Data { get; }

        public string? FileName { get; }

        public string? ContentType { get; }

        [MemberNotNullWhen(true, nameof(Data), nameof(FileName), nameof(ContentType))]
        public override bool IsValid()
        {
            // Valid only when there is at least one byte and both names are non-blank; after true,
            // the compiler treats all three properties as non-null.
            return Data != null && Data.Length > 0 && !string.IsNullOrWhiteSpace(FileName) && !string.IsNullOrWhiteSpace(ContentType);
        }

        public override string? ToString()
        {
            // Concatenates the decimal text of each byte with no separator, so bytes 1 and 23 give
            // "123".
            return Data != null ? string.Concat(Data) : null;
        }
    }
}
