/*
 * Wraps a List<T> and reports each change to callbacks chosen at construction. Reads and
 * enumeration go straight to the inner list. Each mutating member first changes the list and then
 * calls at most two callbacks, so a callback that throws leaves the change in place.
 */
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnifiedLuminaireDataTools.Impl.Common
{
    /// <summary>
    /// A list that tells its owner of changes. Each callback runs after the change and may be null.
    /// </summary>
    public class ListWithCallbacks<T> : IList<T>
    {
        /// <summary>
        /// Called for Add and, in the indexer setter, for the new value; never for Insert.
        /// </summary>
        public delegate void AddDelegate(T item);

        private readonly List<T> _items = new List<T>();
        private readonly AddDelegate _added;
        private readonly Action<T> _removed;
        private readonly Action<int> _removedAt;
        private readonly Action<int, T> _inserted;
        private readonly Action _cleared;

        /// <summary>
        /// Reports additions only: removals, inserts and clears change the list without any
        /// callback.
        /// </summary>
        public ListWithCallbacks(AddDelegate added) : this(added, null, null)
        {
        }

        /// <summary>
        /// Inserts and Clear give no callback with this constructor.
        /// </summary>
        public ListWithCallbacks(AddDelegate added, Action<T> removed, Action<int> removedAt)
            : this(added, removed, removedAt, null, null)
        {
        }

        public ListWithCallbacks(AddDelegate added, Action<T> removed, Action<int> removedAt,
            Action<int, T> inserted, Action cleared)
        {
            _added = added;
            _removed = removed;
            _removedAt = removedAt;
            _inserted = inserted;
            _cleared = cleared;
        }

        public int Count => _items.Count;

        public bool IsReadOnly => false;

        /// <summary>
        /// Replacing an item reports the old one as removed and the new one as added.
        /// </summary>
        public T this[int index]
        {
            get => _items[index];
            // On [a, b], this[1] = c leaves [a, c] and then calls removed(b) and added(c); the
            // removed-at callback is not used. An index out of range throws from the inner list
            // before any callback runs.
            set
            {
                var old = _items[index];
                _items[index] = value;
                _removed?.Invoke(old);
                _added?.Invoke(value);
            }
        }

        public void Add(T item)
        {
            _items.Add(item);
            _added?.Invoke(item);
        }

        /// <summary>
        /// Reports through the inserted callback only, with the index, and never through added.
        /// </summary>
        public void Insert(int index, T item)
        {
            _items.Insert(index, item);
            _inserted?.Invoke(index, item);
        }

        public bool Remove(T item)
        {
            // An item that is not in the list returns false with no callback; with duplicates only
            // the first equal item is removed, as List<T>.Remove does.
            if (!_items.Remove(item))
            {
                return false;
            }

            _removed?.Invoke(item);
            return true;
        }

        public void RemoveAt(int index)
        {
            _items.RemoveAt(index);
            // The callback gets only the index, because the item is already gone; an index out of
            // range throws before this call.
            _removedAt?.Invoke(index);
        }

        public void Clear()
        {
            _items.Clear();
            // One cleared call stands in for all items, so an owner that tracks items through
            // removed hears nothing for them here.
            _cleared?.Invoke();
        }

        public bool Contains(T item) => _items.Contains(item);

        public int IndexOf(T item) => _items.IndexOf(item);

        public void CopyTo(T[] array, int arrayIndex) => _items.CopyTo(array, arrayIndex);

        /// <summary>
        /// List&lt;T&gt;'s enumerator throws if the list changes while enumeration is still
        /// running.
        /// </summary>
        public IEnumerator<T> GetEnumerator() => _items.GetEnumerator();

        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }
}
