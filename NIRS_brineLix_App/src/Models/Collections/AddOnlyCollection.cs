using System.Collections;
using System.Collections.Generic;

namespace NIRS_brineLix_App.Models.Collections
{
    /// <summary>
    /// A collection that can only grow; handed to populators so none can remove what another added.
    /// </summary>
    public class AddOnlyCollection<T> : IEnumerable<T>
    {
        private readonly List<T> _items = new List<T>();

        public int Count => _items.Count;

        public void Add(T item) => _items.Add(item);

        public T[] ToArray() => _items.ToArray();

        public IEnumerator<T> GetEnumerator() => _items.GetEnumerator();

        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }
}
