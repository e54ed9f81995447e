/*
 * Defines read-only attachment objects that go with a logged error: an abstract base that carries
 * the file name, and two variants that hold either raw bytes with a content type or plain text.
 */
namespace NIRS_brinelix_HAL.Base.Logging
{
    public abstract class ErrorAttachement
    {
        public ErrorAttachement(string fileName)
        {
            this.FileName = fileName;
        }

        public string FileName { get; }
    }

    public class BinaryErrorAttachement : ErrorAttachement
    {
        public BinaryErrorAttachement(byte[] data, string fileName, string contentType) :base(fileName)
        {
            this.Data = data;
            this.ContentType = contentType;
        }

        /// <summary>
        /// The constructor stores the array reference it was given, so any later change the caller
        /// makes to that array shows through here.
        /// </summary>
        public byte[] Data { get; }
        public string ContentType { get; }
    }

    public class TextErrorAttachement : ErrorAttachement
    {
        public TextErrorAttachement(string text, string fileName) : base(fileName)
        {
            this.Text = text;            
        }

        public string Text { get; }
    }
}
