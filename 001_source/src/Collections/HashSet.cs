/*
 * Keeps a set of distinct objects as the keys of a Hashtable, each paired with one constant marker
 * value. The constructor and AddRange both pass every element through Add, which checks Contains
 * first, so duplicates are skipped and reported with false. Enumeration, copying, counting and
 * ToString all read the key collection. Clone gives the copy its own table.
 */
using System;
using System.Collections;

namespace VeldaTia.Collections
{
    [Serializable]
    public class HashSet : ISet, ICloneable
    {
        #region Fields

        Hashtable m_backingMap = new Hashtable();
        /// <summary>
        /// This marker is stored as the value for every key. Only the keys carry membership.
        /// </summary>
        static readonly String FOUND = "FOUND";

        #endregion Fields

        #region Constructor

        public HashSet()
        {
        }

        public HashSet(ICollection values)
        {

            foreach (object value in values)
            {
                Add(value);
            }
        }

        #endregion Constructor

        #region ICollection Members

        public virtual void CopyTo(System.Array array, int index)
        {
            m_backingMap.Keys.CopyTo(array, index);
        }

        public virtual IEnumerator GetEnumerator()
        {
            return m_backingMap.Keys.GetEnumerator();
        }

        #endregion

        #region ISet Members
        static public ISet ReadOnly(ISet set)
        {
            return set;
        }

        public virtual bool Add(object value)
        {
            bool added = false;
            // Checking first stops Hashtable.Add from throwing on a duplicate key. For example,
            // Add("a") twice returns true and then false. A null value makes the Hashtable throw.
            if (!Contains(value))
            {
                m_backingMap.Add(value, FOUND);
                added = true;
            }
            return added;
        }

        public virtual bool AddRange(ICollection values)
        {
            // The result is true if at least one element was new. Adding {a, b} to a set holding a
            // returns true, while adding {a} returns false.
            bool added = false;
            foreach (object value in values)
            {
                if (Add(value))
                {
                    added = true;
                }
            }
            return added;
        }

        public virtual void RemoveRange(ICollection values)
        {
            foreach (object value in values)
            {
                Remove(value);
            }
        }

        public virtual void Clear()
        {
            m_backingMap.Clear();
        }

        public virtual bool Contains(object value)
        {
            return m_backingMap.Contains(value);
        }

        public virtual void Remove(object value)
        {
            // Removing a value that is not present does nothing.
            m_backingMap.Remove(value);
        }


        public virtual object Clone()
        {
            HashSet set = (HashSet)this.MemberwiseClone();
            // MemberwiseClone copies only the table reference, so the table is replaced with its
            // own clone. After that, Add or Remove on one set does not change the other, though
            // both still hold the same element objects.
            set.m_backingMap = (Hashtable)m_backingMap.Clone();
            return set;
        }

        public override String ToString()
        {
            // Elements are joined in the Hashtable's key order, which is not insertion order.
            return TypedCollection.Join(m_backingMap.Keys, ",");
        }



        #endregion

        #region ISet Members and Properties
        public int Count
        {
            get
            {
                return m_backingMap.Count;
            }
        }
        public virtual bool IsFixedSize
        {
            get
            {
                return m_backingMap.IsFixedSize;
            }
        }

        public virtual bool IsReadOnly
        {
            get
            {
                return m_backingMap.IsReadOnly;
            }
        }

        public bool IsSynchronized
        {
            get
            {
                return m_backingMap.IsSynchronized;
            }
        }

        public Object SyncRoot
        {
            get
            {
                return m_backingMap.SyncRoot;
            }
        }

        #endregion

    }
}
