/*
 * Immutable subject-and-body pair whose constructor rejects a null subject or body, and neither
 * value can change afterwards.
 */
namespace NIRS_brineLix_App.Models.Message
{
    public class Message
    {
        public Message(string subject, string body)
        {
            Preconditions.ThrowIfNull(subject, nameof(subject));
            Preconditions.ThrowIfNull(body, nameof(body));

            Subject = subject;
            Body = body;
        }

        public string Subject { get; }

        public string Body { get; }
    }
}
