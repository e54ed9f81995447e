/*
 * Holds HTTP timeouts for each verb in whole seconds and exposes each as a TimeSpan computed on
 * every read. The constructor rejects negatives and treats zero as "use the default" for that
 * verb, so every stored value is positive.
 */
using System;

namespace NIRS_brineLix_App.Models.Http
{
    public class HttpTimeouts
    {
        /// <summary>
        /// These constants serve both Default and the constructor, which substitutes them for a
        /// zero argument.
        /// </summary>
        public const int DefaultGetTimeoutInSeconds = 30;
        public const int DefaultPostTimeoutInSeconds = 15;
        public const int DefaultPutTimeoutInSeconds = 15;
        public const int DefaultDeleteTimeoutInSeconds = 10;

        /// <summary>
        /// The default timeouts for HTTP interaction with our backend.
        /// </summary>
        public static HttpTimeouts Default => new HttpTimeouts(DefaultGetTimeoutInSeconds, DefaultPostTimeoutInSeconds, DefaultPutTimeoutInSeconds, DefaultDeleteTimeoutInSeconds);

        /// <exception cref="NIRS_brineLix_App.Exceptions.ArgumentIntegerIsNegativeException">All parameters must not be negative.</exception>
        public HttpTimeouts(int getTimeoutInSeconds, int postTimeoutInSeconds, int putTimeoutInSeconds, int deleteTimeoutInSeconds)
        {
            // All four values are checked before any property is set, so one negative argument
            // throws and no instance is built.
            Preconditions.ThrowIfIntIsNegative(getTimeoutInSeconds, nameof(getTimeoutInSeconds));
            Preconditions.ThrowIfIntIsNegative(postTimeoutInSeconds, nameof(postTimeoutInSeconds));
            Preconditions.ThrowIfIntIsNegative(putTimeoutInSeconds, nameof(putTimeoutInSeconds));
            Preconditions.ThrowIfIntIsNegative(deleteTimeoutInSeconds, nameof(deleteTimeoutInSeconds));

            // Zero falls back to the verb's default; for example (0, 20, 0, 5) gives GET 30, POST
            // 20, PUT 15 and DELETE 5 seconds.
            GetTimeoutInSeconds = getTimeoutInSeconds > 0 ? getTimeoutInSeconds : DefaultGetTimeoutInSeconds;
            PostTimeoutInSeconds = postTimeoutInSeconds > 0 ? postTimeoutInSeconds : DefaultPostTimeoutInSeconds;
            PutTimeoutInSeconds = putTimeoutInSeconds > 0 ? putTimeoutInSeconds : DefaultPutTimeoutInSeconds;
            DeleteTimeoutInSeconds = deleteTimeoutInSeconds > 0 ? deleteTimeoutInSeconds : DefaultDeleteTimeoutInSeconds;
        }

        public int GetTimeoutInSeconds { get; }

        public TimeSpan GetTimeout => TimeSpan.FromSeconds(GetTimeoutInSeconds);

        public int PostTimeoutInSeconds { get; }

        public TimeSpan PostTimeout => TimeSpan.FromSeconds(PostTimeoutInSeconds);

        public int PutTimeoutInSeconds { get; }

        public TimeSpan PutTimeout => TimeSpan.FromSeconds(PutTimeoutInSeconds);

        public int DeleteTimeoutInSeconds { get; }

        public TimeSpan DeleteTimeout => TimeSpan.FromSeconds(DeleteTimeoutInSeconds);
    }
}
