using System;
using System.Collections.Generic;

namespace Computers
{
    /// <summary>
    /// Thread-safe dictionary: the page's reload thread and the UI thread share the lists by group
    /// </summary>
    public class TSafeDictionary<TKey, TValue> : Dictionary<TKey, TValue>
    {
        public new TValue this[TKey key]
        {
            get
            {
                TValue value = default(TValue);
                lock (this)
                {
                    value = base[key];
                }
                return value;
            }
            set
            {
                lock (this)
                {
                    base[key] = value;
                }
            }
        }

        public new void Clear()
        {
            lock (this)
            {
                base.Clear();
            }
        }

        public new void Add(TKey key, TValue value)
        {
            lock (this)
            {
                base.Add(key, value);
            }
        }

        public new bool ContainsKey(TKey key)
        {
            bool result = false;
            lock (this)
            {
                result = base.ContainsKey(key);
            }
            return result;
        }
    }

    /// <summary>
    /// Thread-safe list
    /// </summary>
    /// <typeparam name="T">List type(s)</typeparam>
    public class TSafeList<T> : List<T>
    {
        public new T this[int index]
        {
            get
            {
                T value = default(T);
                lock (this)
                {
                    value = base[index];
                }
                return value;
            }
        }

        public new void Clear()
        {
            lock (this)
            {
                base.Clear();
            }
        }

        public new int Count
        {
            get
            {
                int value = 0;
                lock (this)
                {
                    value = base.Count;
                }
                return value;
            }
        }

        public new void Add(T item)
        {
            lock (this)
            {
                base.Add(item);
            }
        }

        public new void Sort(Comparison<T> comparison)
        {
            lock (this)
            {
                base.Sort(comparison);
            }
        }
    }

    /// <summary>
    /// A sort key with the position of the item it stands for
    /// </summary>
    public class ObjectWithIndex
    {
        public IComparable value;
        public int index;

        public override string ToString()
        {
            return value.ToString();
        }
    }

    /// <summary>
    /// Thread-safe list of ObjectWithIndexes, sorted by its owner
    /// </summary>
    public class TSafeMySortedList : TSafeList<ObjectWithIndex>
    {
        public void Add(IComparable value, int index)
        {
            ObjectWithIndex oItem = new ObjectWithIndex();
            oItem.value = value;
            oItem.index = index;
            this.Add(oItem);
        }
    }

    /// <summary>
    /// List of ObjectWithIndexes
    /// </summary>
    public class MySortedList : List<ObjectWithIndex>
    {
        public void Add(IComparable value, int index)
        {
            ObjectWithIndex oItem = new ObjectWithIndex();
            oItem.value = value;
            oItem.index = index;
            this.Add(oItem);
        }
    }
}
