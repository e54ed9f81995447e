using System.Collections.Generic;
using System.ComponentModel;

namespace NIRS_brineLix_App.Models.ConsentManagement
{
    /// <summary>
    /// A consent category (a group without parent) and the SDK items under it. Switching the
    /// category switches all its items.
    /// </summary>
    public class ConsentCategory : INotifyPropertyChanged
    {
        private bool _consentGiven;

        public event PropertyChangedEventHandler PropertyChanged;

        public string CustomGroupId { get; private set; }

        public string Title { get; private set; }

        public string Notice { get; private set; }

        public bool IsChangeable { get; private set; }

        public List<ConsentCategoryItem> ConsentCategoryItems { get; set; } = new List<ConsentCategoryItem>();

        public bool ConsentGiven
        {
            get => _consentGiven;
            set
            {
                _consentGiven = value;
                ConsentCategoryItems.ForEach(item => { if (item.IsChangeable) item.ConsentGiven = value; });
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(ConsentGiven)));
            }
        }

        public static ConsentCategory FromDictionary(Dictionary<string, object> entry)
        {
            var status = ConsentCategoryItem.GetString(entry, ConsentManagementKeys.Status);
            return new ConsentCategory
            {
                CustomGroupId = ConsentCategoryItem.GetString(entry, ConsentManagementKeys.CustomGroupId),
                Title = ConsentCategoryItem.GetString(entry, ConsentManagementKeys.GroupName),
                Notice = ConsentCategoryItem.GetString(entry, ConsentCategoryItem.GroupDescription),
                IsChangeable = ConsentCategoryItem.IsChangeableEntry(entry, status),
                _consentGiven = status != ConsentManagementStatus.Inactive,
            };
        }
    }
}
