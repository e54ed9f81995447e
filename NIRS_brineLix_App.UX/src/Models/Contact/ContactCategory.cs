/*
 * Models feedback categories as a closed set of static instances, and bundles the values a contact
 * request can be prefilled with. Each category holds a topic text, which gets the platform name
 * appended when a topic is built, and a resource key for its displayed label. GetValues finds
 * every category by reflecting over the public static properties of that type. ContactPresets
 * holds an optional category, exception, spectrometer and metadata, with most constructors
 * chaining to the fullest one.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using NIRS_brineLix_App.Localization;
using NIRS_brineLix_App.Models.Spectrometer;
using NIRS_brineLix_App.Services.DeviceInfo;

namespace NIRS_brineLix_App.UX.Models.Contact
{
    public class ContactCategory
    {
        public static ContactCategory GeneralFeedback { get; }
            = new ContactCategory("General Feedback", "GeneralFeedback");

        public static ContactCategory CustomerSupport { get; }
            = new ContactCategory("Customer Support", "CustomerSupport");

        public static ContactCategory FeatureRequest { get; }
            = new ContactCategory("Feature Request", "FeatureRequest");

        public static ContactCategory BugReport { get; }
            = new ContactCategory("Bug Report", "BugReport");

        public static ContactCategory[] GetValues()
        {
            // Reflection does not guarantee that properties come back in declaration order, so
            // callers should not depend on the order of this array.
            return typeof(ContactCategory)
                .GetProperties(BindingFlags.Public | BindingFlags.Static)
                .Where(propertyInfo => propertyInfo.PropertyType == typeof(ContactCategory))
                .Select(propertyInfo => (ContactCategory)propertyInfo.GetValue(null))
                .ToArray();
        }

        private readonly string _feedbackTopic;
        private readonly string _resourceKey;

        private ContactCategory(string feedbackTopic, string resourceKey)
        {
            Preconditions.ThrowIfStringIsNullOrWhiteSpace(feedbackTopic, nameof(feedbackTopic));
            Preconditions.ThrowIfStringIsNullOrWhiteSpace(resourceKey, nameof(resourceKey));

            _feedbackTopic = feedbackTopic;
            _resourceKey = resourceKey;
        }

        public string BuildFeedbackTopic(IDeviceInfo deviceInfo)
        {
            // For example, BugReport on a platform named "iOS" gives "Bug Report iOS". A null
            // deviceInfo throws here.
            return $"{_feedbackTopic} {deviceInfo.PlatformName}";
        }

        public override string ToString()
        {
            return AppResources.ResourceManager.GetString(_resourceKey);
        }
    }

    public class ContactPresets
    {
        public ContactPresets() { }

        public ContactPresets(ContactCategory category)
            : this(category, null, null) { }

        /// <summary>
        /// Any exception turns the presets into a bug report with no spectrometer and no metadata.
        /// </summary>
        public ContactPresets(Exception exception)
            : this(ContactCategory.BugReport, null, null)
        {
            Exception = exception;
        }

        public ContactPresets(ContactCategory category, KnownSpectrometer knownSpectrometer)
            : this(category, knownSpectrometer, null) { }

        /// <summary>
        /// Wraps the single pair in a new dictionary; a null metadataKey makes the dictionary
        /// initializer throw ArgumentNullException.
        /// </summary>
        public ContactPresets(ContactCategory category, KnownSpectrometer knownSpectrometer, string metadataKey, string metadataValue)
            : this(category, knownSpectrometer, new Dictionary<string, string>() { { metadataKey, metadataValue } }) { }

        public ContactPresets(ContactCategory category, KnownSpectrometer knownSpectrometer, Dictionary<string, string> metadata)
        {
            Category = category;
            KnownSpectrometer = knownSpectrometer;
            Metadata = metadata;
        }

        public ContactCategory Category { get; }
        public Exception Exception { get; }
        public KnownSpectrometer KnownSpectrometer { get; }
        public Dictionary<string, string> Metadata { get; }

        /// <summary>
        /// Built with the parameterless constructor, so every property is null.
        /// </summary>
        public static readonly ContactPresets None = new ContactPresets();
    }
}
