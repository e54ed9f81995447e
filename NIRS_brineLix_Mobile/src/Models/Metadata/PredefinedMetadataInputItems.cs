/*
 * Read-only set of input items that tracks whether all of them are valid. It copies the items once
 * and listens for IsValid changes on each one. On every such change it recomputes the combined
 * IsValid, which raises its own change notification through SetProperty. A null sequence or any
 * null item is rejected.
 */
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using NIRS_brineLix_App;
using NIRS_brineLix_Mobile.Models;

namespace NIRS_brineLix_Mobile.Models.Metadata
{
    public class PredefinedMetadataInputItems : NotifyPropertyChanged, IEnumerable<PredefinedMetadataInputItem>
    {
        private bool _isValid;

        public PredefinedMetadataInputItems(IEnumerable<PredefinedMetadataInputItem> items)
        {
            Preconditions.ThrowIfEnumerableIsNullOrContainsNullValues(items, nameof(items));

            Items = new ReadOnlyCollection<PredefinedMetadataInputItem>(items.ToArray());

            RegisterListeners();
            CheckIfValid();
        }

        private void RegisterListeners()
        {
            foreach (PredefinedMetadataInputItem item in Items)
            {
                // Only IsValid changes trigger a recheck; other property changes on an item are
                // ignored.
                item.PropertyChanged += (s, e) =>
                {
                    if (e.PropertyName == nameof(PredefinedMetadataInputItem.IsValid))
                        CheckIfValid();
                };
            }
        }

        private void CheckIfValid()
        {
            // All is true for an empty set, so a form with no fields counts as valid. One invalid
            // item among three makes the whole set invalid.
            IsValid = Items.All(item => item.IsValid);
        }

        public ReadOnlyCollection<PredefinedMetadataInputItem> Items { get; }
        public bool IsValid { get => _isValid; private set => SetProperty(ref _isValid, value); }

        public IEnumerator<PredefinedMetadataInputItem> GetEnumerator()
        {
            return Items.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return Items.GetEnumerator();
        }
    }
}
