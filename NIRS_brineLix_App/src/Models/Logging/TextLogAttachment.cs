/*
 * A log attachment that carries text with a file name; ToString returns the raw text.
 */
using System.Diagnostics.CodeAnalysis;

using JetBrains.Annotations;

namespace NIRS_brineLix_App.Models.Logging
{
    [PublicAPI]
    public class TextLogAttachment : LogAttachment
    {
        public TextLogAttachment(string text, string fileName)
        {
            Text = text;
            FileName = fileName;
        }

        public string? Text { get; }

        public string? FileName { get; }

        [MemberNotNullWhen(true, nameof(Text), nameof(FileName))]
        public override bool IsValid()
        {
            // Both values must contain a non-whitespace character; after true, the compiler treats
            // Text and FileName as non-null.
            return !string.IsNullOrWhiteSpace(Text) && !string.IsNullOrWhiteSpace(FileName);
        }

        public override string? ToString()
        {
            return Text;
        }
    }
}
