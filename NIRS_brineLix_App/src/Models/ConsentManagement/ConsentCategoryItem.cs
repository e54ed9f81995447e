using System.Collections.Generic;
using System.ComponentModel;

namespace NIRS_brineLix_App.Models.ConsentManagement
{
    /// <summary>
    /// One SDK under a consent category. Key is the SDK's name, which SdkControlManagement knows
    /// it by; the consent comes from the stored settings, else from the group's status.
    /// </summary>
    public class ConsentCategoryItem : INotifyPropertyChanged
    {
        internal const string GroupDescription = "GroupDescription";

        private bool _consentGiven;

        public event PropertyChangedEventHandler PropertyChanged;

        public string CustomGroupId { get; private set; }

        public string Parent { get; private set; }

        public string Key { get; private set; }

        public string Title { get; private set; }

        public string Notice { get; private set; }

        public bool IsChangeable { get; private set; }

        public bool ConsentGiven
        {
            get => _consentGiven;
            set
            {
                _consentGiven = value;
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(ConsentGiven)));
            }
        }

        public static ConsentCategoryItem FromDictionary(Dictionary<string, object> entry, Dictionary<string, bool> consentSettings)
        {
            var customGroupId = GetString(entry, ConsentManagementKeys.CustomGroupId);
            var status = GetString(entry, ConsentManagementKeys.Status);
            var isChangeable = IsChangeableEntry(entry, status);
            var consentGiven = status != ConsentManagementStatus.Inactive;
            if (isChangeable && customGroupId != null && consentSettings != null && consentSettings.TryGetValue(customGroupId, out bool stored))
            {
                consentGiven = stored;
            }

            return new ConsentCategoryItem
            {
                CustomGroupId = customGroupId,
                Parent = GetString(entry, ConsentManagementKeys.Parent),
                Key = GetString(entry, ConsentManagementKeys.Name),
                Title = GetString(entry, ConsentManagementKeys.GroupName) ?? GetString(entry, ConsentManagementKeys.Name),
                Notice = GetString(entry, GroupDescription),
                IsChangeable = isChangeable,
                _consentGiven = consentGiven,
            };
        }

        internal static string GetString(Dictionary<string, object> entry, string key) =>
            entry.TryGetValue(key, out object value) ? value?.ToString() : null;

        internal static bool IsChangeableEntry(Dictionary<string, object> entry, string status) =>
            status != ConsentManagementStatus.AlwaysActive && !(bool.TryParse(GetString(entry, ConsentManagementKeys.IsReadOnly), out bool isReadOnly) && isReadOnly);
    }
}
