/*
 * Provides a fixed set of user choices, each holding a resource key and showing its localized text
 * when converted to a string.
 */
using NIRS_brineLix_App.Localization;

namespace NIRS_brineLix_App.UX.Services.UserInteraction
{
    public class UserOption
    {
        private readonly string _resourceKey;

        /// <summary>
        /// Private, so the static properties are the only instances and options can be compared by
        /// reference.
        /// </summary>
        private UserOption(string resourceKey)
        {
            _resourceKey = resourceKey;
        }

        public override string ToString()
        {
            // Looked up on each call, so the text follows the current UI culture; a missing key
            // gives null.
            return AppResources.ResourceManager.GetString(_resourceKey);
        }

        public static UserOption Cancel { get; } = new UserOption("Cancel");

        public static UserOption Continue { get; } = new UserOption("Continue");

        public static UserOption Disconnect { get; } = new UserOption("Disconnect");

        public static UserOption GoToWebsite { get; } = new UserOption("GoToWebsite");

        public static UserOption Logout { get; } = new UserOption("Logout");

        public static UserOption No { get; } = new UserOption("No");

        public static UserOption Retry { get; } = new UserOption("Retry");

        /// <summary>
        /// The resource key differs from the property name.
        /// </summary>
        public static UserOption SendFeedback { get; } = new UserOption("SendFeedbackOption");

        public static UserOption Skip { get; } = new UserOption("Skip");

        public static UserOption Update { get; } = new UserOption("Update");

        public static UserOption Yes { get; } = new UserOption("Yes");
    }
}
