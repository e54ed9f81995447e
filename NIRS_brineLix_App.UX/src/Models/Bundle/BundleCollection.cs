/*
 * Holds the bundles of one use case, with newly added ones first, on top of an observable
 * collection that also reports a TotalCount. The typed Add, AddOrReplace and Remove methods act
 * only on bundles that BelongsToUseCase accepts and silently ignore the rest. The non-generic
 * IList members and both change events forward straight to the wrapped collection, so list
 * bindings see its notifications. Those IList members do not check the use case.
 */
using NIRS_brineLix_App.Models.Bundle;
using NIRS_brineLix_App.Models.Collections;
using NIRS_brineLix_App.Models.UseCase;
using System.Collections;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Linq;

namespace NIRS_brineLix_App.UX.Models.Bundle
{
    using UseCase = NIRS_brineLix_App.Models.UseCase.UseCase;
    public class BundleCollection : IList, INotifyCollectionChanged, INotifyPropertyChanged
    {
        /// <summary>
        /// The only store; every member reads or writes it, and the change events are its own.
        /// </summary>
        private readonly ObservableIncompleteCollection<NirsBundle> _bundles;

        public BundleCollection(UseCase useCase)
            : this(useCase, new ObservableIncompleteCollection<NirsBundle>())
        {
        }

        public BundleCollection(UseCase useCase, IncompleteList<NirsBundle> bundles)
            : this(useCase, new ObservableIncompleteCollection<NirsBundle>(bundles))
        {
        }

        /// <summary>
        /// Both public constructors funnel here. The first starts empty, and the second wraps the
        /// given list in a new observable collection.
        /// </summary>
        private BundleCollection(UseCase useCase, ObservableIncompleteCollection<NirsBundle> bundles)
        {
            UseCase = useCase;
            _bundles = bundles;
        }

        public UseCase UseCase { get; }

        public int Count => _bundles.Count;

        /// <summary>
        /// Comes from the wrapped collection and can differ from Count.
        /// </summary>
        public int TotalCount => _bundles.TotalCount;

        public NirsBundle this[int index] => _bundles[index];

        public int IndexOf(NirsBundle bundle)
        {
            return _bundles.IndexOf(bundle);
        }

        public void Add(NirsBundle bundle)
        {
            // A bundle from another use case is dropped without error.
            if (bundle.BelongsToUseCase(UseCase))
            {
                // Inserting at index 0 keeps the most recently added bundle at the top.
                _bundles.Insert(0, bundle);
            }
        }

        public void AddOrReplace(NirsBundle bundle)
        {
            if (bundle.BelongsToUseCase(UseCase))
            {
                // Matching is by measurement timestamp. A bundle whose NirsMeasurement.Timestamp
                // equals an existing one's replaces it at the same position; otherwise it goes to
                // the front, as in Add.
                NirsBundle existingBundle = _bundles.FirstOrDefault(collectionBundle => collectionBundle.NirsMeasurement.Timestamp == bundle.NirsMeasurement.Timestamp);
                if (existingBundle != null)
                {
                    // If several bundles share the timestamp, only the first match is replaced.
                    _bundles[_bundles.IndexOf(existingBundle)] = bundle;
                }
                else
                {
                    _bundles.Insert(0, bundle);
                }
            }
        }

        public void Remove(NirsBundle bundle)
        {
            if (bundle.BelongsToUseCase(UseCase))
            {
                _bundles.Remove(bundle);
            }
        }

        public void Remove(int id)
        {
            // Finds the bundle by NirsMeasurement.Id first and checks the use case afterwards. An
            // unknown id or a bundle from another use case leaves the collection untouched.
            NirsBundle bundle = _bundles.FirstOrDefault(collectionBundle => collectionBundle.NirsMeasurement.Id == id);
            if (bundle != null && bundle.BelongsToUseCase(UseCase))
            {
                _bundles.Remove(bundle);
            }
        }

        #region IList

        bool IList.IsFixedSize => ((IList) _bundles).IsFixedSize;

        bool IList.IsReadOnly => ((IList) _bundles).IsReadOnly;

        int ICollection.Count => ((ICollection) _bundles).Count;

        bool ICollection.IsSynchronized => ((ICollection) _bundles).IsSynchronized;

        object ICollection.SyncRoot => ((ICollection) _bundles).SyncRoot;

        #endregion

        #region Private IList

        /// <summary>
        /// These explicit members take and return object and skip the BelongsToUseCase check that
        /// the typed methods apply.
        /// </summary>
        object IList.this[int index]
        {
            get => ((IList) _bundles)[index];
            set => ((IList) _bundles)[index] = value;
        }

        int IList.Add(object value)
        {
            return ((IList) _bundles).Add(value);
        }

        void IList.Clear()
        {
            ((IList) _bundles).Clear();
        }

        bool IList.Contains(object value)
        {
            return ((IList) _bundles).Contains(value);
        }

        int IList.IndexOf(object value)
        {
            return ((IList) _bundles).IndexOf(value);
        }

        void IList.Insert(int index, object value)
        {
            ((IList) _bundles).Insert(index, value);
        }

        void IList.Remove(object value)
        {
            ((IList) _bundles).Remove(value);
        }

        void IList.RemoveAt(int index)
        {
            ((IList) _bundles).RemoveAt(index);
        }

        void ICollection.CopyTo(System.Array array, int index)
        {
            ((ICollection) _bundles).CopyTo(array, index);
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return ((IEnumerable) _bundles).GetEnumerator();
        }

        /// <summary>
        /// Handlers are attached to the wrapped collection itself, so the sender they receive is
        /// whatever that collection passes.
        /// </summary>
        public event NotifyCollectionChangedEventHandler CollectionChanged
        {
            add => ((INotifyCollectionChanged) _bundles).CollectionChanged += value;
            remove => ((INotifyCollectionChanged) _bundles).CollectionChanged -= value;
        }

        public event PropertyChangedEventHandler PropertyChanged
        {
            add => ((INotifyPropertyChanged) _bundles).PropertyChanged += value;
            remove => ((INotifyPropertyChanged) _bundles).PropertyChanged -= value;
        }

        #endregion
    }
}
