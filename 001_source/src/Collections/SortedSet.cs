/*
 * Implements a set of distinct objects kept in comparer order by storing each element as a key of
 * a non-generic SortedList, with a constant placeholder as every value. The list's keys supply
 * membership, ordering and duplicate detection. This means the comparer decides both order and
 * equality, or the elements' own IComparable does when no comparer is given. Enumeration, CopyTo
 * and ToString all read the keys, so they see elements in sorted order.
 */
using System;
using System.Collections;

namespace VeldaTia.Collections {
    /// <summary>
    /// A SortedSet that keeps its data sorted and doesn't allow duplicate records.
    /// </summary>
    [Serializable]
    public class SortedSet : ISet {
        /// <summary>
        /// This placeholder is stored against every key; only the keys carry data.
        /// </summary>
        static readonly string FOUND = "FOUND";
        SortedList m_backingMap;

        public SortedSet() {
            this.m_backingMap = new SortedList();
        }

        public SortedSet(IComparer comparer) {
            this.m_backingMap = new SortedList(comparer);
        }

        /// <summary>
        /// Add skips values that are already present, so duplicates in the input are dropped
        /// instead of making SortedList.Add throw.
        /// </summary>
        public SortedSet(ICollection values): this() {
            foreach (Object o in values) {
                this.Add(o);
            }
        }

        public SortedSet(IComparer comparer, ICollection values): this(comparer) {
            foreach (Object o in values) {
                this.Add(o);
            }
        }

        public int Count {
            get {
                return this.m_backingMap.Count;
            }
        }

        public bool IsSynchronized {
            get {
                return this.m_backingMap.IsSynchronized;
            }
        }

        public Object SyncRoot {
            get {
                return this.m_backingMap.SyncRoot;
            }
        }

        public static ISet ReadOnly(ISet set) {
            return set;
        }

        // ICollection
        public virtual void CopyTo(Array array, int index) {
            this.m_backingMap.Keys.CopyTo(array, index);
        }

        public virtual IEnumerator GetEnumerator() {
            return this.m_backingMap.Keys.GetEnumerator();
        }

        public virtual Object Clone() {
            // MemberwiseClone alone would share the backing list with the original. Giving the
            // clone its own copy lets the two sets change independently, although they still share
            // the element objects themselves.
            SortedSet clone = (SortedSet)this.MemberwiseClone();
            clone.m_backingMap = (SortedList)this.m_backingMap.Clone();
            return clone;
        }

        public virtual bool IsFixedSize {
            get {
                return m_backingMap.IsFixedSize;
            }
        }

        public virtual bool IsReadOnly {
            get {
                return m_backingMap.IsReadOnly;
            }
        }

        /// <summary>
        /// Returns true only when the value was new. For example, adding 5 to {3,5} leaves the set
        /// unchanged and returns false. A null value makes SortedList.Contains throw.
        /// </summary>
        public virtual bool Add(Object value) {
            bool changed = false;
            if (!this.Contains(value)) {
                this.m_backingMap.Add(value, FOUND);
                changed = true;
            }
            return changed;
        }

        /// <summary>
        /// Returns true if at least one element was newly added, and false when every value was
        /// already present.
        /// </summary>
        public virtual bool AddRange(ICollection values) {
            bool changed = false;
            foreach (Object o in values) {
                if (this.Add(o)) {
                    changed = true;
                }
            }
            return changed;
        }

        public virtual void Clear() {
            this.m_backingMap.Clear();
        }

        public virtual bool Contains(Object value) {
            return this.m_backingMap.Contains(value);
        }

        /// <summary>
        /// Removing a value that is not in the set does nothing.
        /// </summary>
        public virtual void Remove(Object value) {
            this.m_backingMap.Remove(value);
        }

        public virtual void RemoveRange(ICollection values) {
            foreach (Object o in values) {
                this.Remove(o);
            }
        }

        /// <summary>
        /// Elements are joined in sorted order. For example, {3,1,2} gives "1,2,3", and an empty
        /// set gives "".
        /// </summary>
        public override string ToString() {
            return TypedCollection.Join(this.m_backingMap.Keys, ",");
        }
    }
}
