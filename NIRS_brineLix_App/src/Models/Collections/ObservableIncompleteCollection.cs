using System.Collections.ObjectModel;
using System.ComponentModel;

namespace NIRS_brineLix_App.Models.Collections
{
    /// <summary>
    /// An observable IncompleteList: items added or removed here also count in TotalCount.
    /// </summary>
    public class ObservableIncompleteCollection<T> : ObservableCollection<T>
    {
        private int _totalCount;

        public ObservableIncompleteCollection()
        {
        }

        public ObservableIncompleteCollection(IncompleteList<T> items)
            : base(items)
        {
            _totalCount = items.TotalCount;
        }

        public int TotalCount
        {
            get => _totalCount;
            private set
            {
                _totalCount = value;
                OnPropertyChanged(new PropertyChangedEventArgs(nameof(TotalCount)));
            }
        }

        protected override void InsertItem(int index, T item)
        {
            base.InsertItem(index, item);
            TotalCount++;
        }

        protected override void RemoveItem(int index)
        {
            base.RemoveItem(index);
            TotalCount--;
        }

        protected override void ClearItems()
        {
            int count = Count;
            base.ClearItems();
            TotalCount -= count;
        }
    }
}
