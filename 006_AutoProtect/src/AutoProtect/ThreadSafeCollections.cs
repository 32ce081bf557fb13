/*
 * Collection types that hide selected List, SortedList and Dictionary members with new versions
 * that lock on the instance, plus a list of value-and-index pairs. Only the redeclared members
 * take the lock. Calls through a base-class reference, and inherited members such as Remove, Keys
 * or enumeration, run without it.
 */
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;

namespace AutoProtect
{
    class ThreadSafeCollections
    {
    }

    /// <summary>
    /// Pairs a comparable value with either an int index or a Guid. Each MySortedList.Add overload
    /// sets one of them and leaves the other at its default.
    /// </summary>
    public class ObjectWithIndex
    {
        public IComparable value;
        public int index;
        //used in MySortedList class
        //GUID for item from DB
        public Guid guidIndex;

    }

    /// <summary>
    /// Both Add overloads append in call order, and no sorting happens here.
    /// </summary>
    public class MySortedList : List<ObjectWithIndex>
    {
        new public void Add(IComparable value, int index)
        {
            ObjectWithIndex obj = new ObjectWithIndex();
            obj.value = value;
            obj.index = index;

            base.Add(obj);
        }

        new public void Add(IComparable value, Guid guidIndex)
        {
            ObjectWithIndex obj = new ObjectWithIndex();
            obj.value = value;
            obj.guidIndex = guidIndex;

            base.Add(obj);
        }

    }

    public class TSafeSortedList<TKey, TValue> : SortedList<TKey, TValue>
    {
        new public TValue this[TKey key]
        {
            get
            {
                lock (this)
                {
                    return base[key];
                }
            }
            set
            {
                lock (this)
                {
                    base[key] = value;
                }
            }
        }

        new public void Clear()
        {
            lock (this)
            {
                base.Clear();
            }
        }

        new public void Add(TKey key, TValue value)
        {
            lock (this)
            {
                base.Add(key, value);
            }
        }

        new public bool ContainsKey(TKey key)
        {
            bool result = false;

            // The result is copied out under the lock and returned after the lock is released.
            lock (this)
            {
                result = base.ContainsKey(key);
            }

            return result;
        }

        /// <summary>
        /// Returns the value at a position in key order: ascending uses Keys[index], descending
        /// uses Keys[Count - 1 - index]. With keys 1, 3, 7, index 0 gives the value for 1 ascending
        /// or for 7 descending. An index outside 0..Count-1 throws from Keys.
        /// </summary>
        public TValue GetAtIndex(int index, bool sortedAscending)
        {
            TValue val = default(TValue);

            lock (this)
            {
                if (sortedAscending)
                {
                    val = base[this.Keys[index]];
                }
                else
                {
                    val = base[this.Keys[this.Keys.Count - index - 1]];
                }

            }

            return val;
        }
    }

    public class TSafeList<T> : List<T>
    {
        new public T this[int index]
        {
            get
            {
                lock (this)
                {
                    return base[index];
                }

            }
            set
            {
                lock (this)
                {
                    base[index] = value;
                }

            }

        }

        new public void Clear()
        {
            lock (this)
            {
                base.Clear();
            }
        }

        new public int Count
        {
            get
            {
                int ret = 0;
                // Reading Count under the lock keeps it from observing an Add or Clear half done
                // through these members on another thread.
                lock (this)
                {
                    ret = base.Count;
                }

                return ret;
            }
        }

        new public void Add(T item)
        {
            lock (this)
            {
                base.Add(item);
            }
        }

    }

    public class TSafeDictionary<TKey, TValue> : Dictionary<TKey, TValue>
    {
        new public TValue this[TKey key]
        {
            get
            {
                // A missing key throws KeyNotFoundException, as the base indexer does.
                TValue val = default(TValue);

                lock (this)
                {
                    val = base[key];
                }

                return val;
            }
            set
            {
                lock (this)
                {
                    base[key] = value;
                }
            }
        }

        new public void Clear()
        {
            lock (this)
            {
                base.Clear();
            }
        }

        new public void Add(TKey key, TValue value)
        {
            lock (this)
            {
                base.Add(key, value);
            }
        }

        new public bool ContainsKey(TKey key)
        {
            bool result = false;

            lock (this)
            {
                result = base.ContainsKey(key);
            }

            return result;
        }

    }

}
