/*
 * Provides collection subclasses whose redeclared members wrap the base call in Monitor.Enter/Exit
 * on the collection instance, plus a plain list of value-and-index pairs. These members hide the
 * base ones rather than override them. The lock therefore applies only when the call is made
 * through the derived type. Members that are not redeclared, such as Remove, TryGetValue or
 * enumeration, run without the lock, and so does any call through a base-class or interface
 * reference. Each locked member uses the same try/finally shape, so the monitor is released even
 * when the base call throws.
 */
namespace DeviceScan
{
    using System;
    using System.Collections.Generic;
    using System.Threading;

    class ThreadSafeCollections
    {

    }
    #region Syncronized collections

    /// <summary>
    /// Locked wrapper over Dictionary covering only the indexer, Clear, Add and ContainsKey.
    /// </summary>
    public class TSafeDictionary<TKey, TValue> : Dictionary<TKey, TValue>
    {
        /// <summary>
        /// A missing key makes base[key] throw KeyNotFoundException; the finally block still
        /// releases the lock before the exception propagates.
        /// </summary>
        public new TValue this[TKey key]
        {
            get
            {
                TValue value = default(TValue);
                // Monitor.Enter sets lockTaken to true only once the lock is actually held, so
                // finally calls Exit only when there is something to release.
                bool lockTaken = false;
                try
                {
                    // Because the lock is on this, callers can group several steps, such as
                    // ContainsKey followed by Add, by locking the same instance. Monitor is
                    // re-entrant, so the inner calls do not block.
                    Monitor.Enter(this, ref lockTaken);
                    value = base[key];
                }
                finally
                {
                    if (lockTaken)
                    {
                        Monitor.Exit(this);
                    }
                }
                return value;
            }
            set
            {
                bool lockTaken = false;
                try
                {
                    Monitor.Enter(this, ref lockTaken);
                    base[key] = value;
                }
                finally
                {
                    if (lockTaken)
                    {
                        Monitor.Exit(this);
                    }
                }
            }
        }
        public new void Clear()
        {
            bool lockTaken = false;
            try
            {
                Monitor.Enter(this, ref lockTaken);
                base.Clear();
            }
            finally
            {
                if (lockTaken)
                {
                    Monitor.Exit(this);
                }
            }
        }
        /// <summary>
        /// A duplicate key makes the base Add throw ArgumentException and leaves the dictionary
        /// unchanged.
        /// </summary>
        public new void Add(TKey key, TValue value)
        {
            bool lockTaken = false;
            try
            {
                Monitor.Enter(this, ref lockTaken);
                base.Add(key, value);
            }
            finally
            {
                if (lockTaken)
                {
                    Monitor.Exit(this);
                }
            }
        }
        public new bool ContainsKey(TKey key)
        {
            bool result = false;
            bool lockTaken = false;
            try
            {
                Monitor.Enter(this, ref lockTaken);
                result = base.ContainsKey(key);
            }
            finally
            {
                if (lockTaken)
                {
                    Monitor.Exit(this);
                }
            }
            return result;
        }

    }
    
    /// <summary>
    /// Same locking pattern over SortedList, which keeps its entries ordered by key, with an extra
    /// positional read.
    /// </summary>
    public class TSafeSortedList<TKey, TValue> : SortedList<TKey, TValue>
    {
        public new TValue this[TKey key]
        {
            get
            {
                TValue value = default(TValue);
                bool lockTaken = false;
                try
                {
                    Monitor.Enter(this, ref lockTaken);
                    value = base[key];
                }
                finally
                {
                    if (lockTaken)
                    {
                        Monitor.Exit(this);
                    }
                }
                return value;
            }
            set
            {
                bool lockTaken = false;
                try
                {
                    Monitor.Enter(this, ref lockTaken);
                    base[key] = value;
                }
                finally
                {
                    if (lockTaken)
                    {
                        Monitor.Exit(this);
                    }
                }
            }
        }
        public new void Clear()
        {
            bool lockTaken = false;
            try
            {
                Monitor.Enter(this, ref lockTaken);
                base.Clear();
            }
            finally
            {
                if (lockTaken)
                {
                    Monitor.Exit(this);
                }
            }
        }
        public new void Add(TKey key, TValue value)
        {
            bool lockTaken = false;
            try
            {
                Monitor.Enter(this, ref lockTaken);
                base.Add(key, value);
            }
            finally
            {
                if (lockTaken)
                {
                    Monitor.Exit(this);
                }
            }
        }
        public new bool ContainsKey(TKey key)
        {
            bool result = false;
            bool lockTaken = false;
            try
            {
                Monitor.Enter(this, ref lockTaken);
                result = base.ContainsKey(key);
            }
            finally
            {
                if (lockTaken)
                {
                    Monitor.Exit(this);
                }
            }
            return result;
        }
        /// <summary>
        /// Reads the value at a position in key order, counting from the largest key when
        /// sortedAscending is false. Example: with 5 keys, index 0 descending reads Keys[4] and
        /// index 4 reads Keys[0]. An index outside 0 to Count - 1 throws
        /// ArgumentOutOfRangeException, and the lock is released first.
        /// </summary>
        public TValue GetAtIndex(int index, bool sortedAscending)
        {
            TValue value = default(TValue);
            bool lockTaken = false;
            try
            {
                Monitor.Enter(this, ref lockTaken);
                if (sortedAscending)
                {
                    value = base[Keys[index]];
                }
                else
                {
                    value = base[Keys[Keys.Count - index - 1]];
                }
            }
            finally
            {
                if (lockTaken)
                {
                    Monitor.Exit(this);
                }
            }
            return value;
        }
    }
    
    /// <summary>
    /// List counterpart. Besides the indexer, Clear and Add, it also redeclares Count, so reading
    /// the count goes through the lock.
    /// </summary>
    public class TSafeList<T> : List<T>
    {
        /// <summary>
        /// An index outside the list's range makes the base indexer throw
        /// ArgumentOutOfRangeException.
        /// </summary>
        public new T this[int index]
        {
            get
            {
                T value = default(T);
                bool lockTaken = false;
                try
                {
                    Monitor.Enter(this, ref lockTaken);
                    value = base[index];
                }
                finally
                {
                    if (lockTaken)
                    {
                        Monitor.Exit(this);
                    }
                }
                return value;
            }
            set
            {
                bool lockTaken = false;
                try
                {
                    Monitor.Enter(this, ref lockTaken);
                    base[index] = value;
                }
                finally
                {
                    if (lockTaken)
                    {
                        Monitor.Exit(this);
                    }
                }
            }
        }
        public new void Clear()
        {
            bool lockTaken = false;
            try
            {
                Monitor.Enter(this, ref lockTaken);
                base.Clear();
            }
            finally
            {
                if (lockTaken)
                {
                    Monitor.Exit(this);
                }
            }
        }
        public new int Count {
            get {
                int value = 0;
                bool lockTaken = false;
                try
                {
                    Monitor.Enter(this, ref lockTaken);
                    value = base.Count;
                }
                finally
                {
                    if (lockTaken)
                    {
                        Monitor.Exit(this);
                    }
                }
                return value;
            }
        }
        public new void Add(T item)
        {
            bool lockTaken = false;
            try
            {
                Monitor.Enter(this, ref lockTaken);
                base.Add(item);
            }
            finally
            {
                if (lockTaken)
                {
                    Monitor.Exit(this);
                }
            }
        }
    }
    
    /// <summary>
    /// Pairs a comparable value with either an int position or a Guid. MySortedList's Add overloads
    /// set only one of them, so the other keeps its default value.
    /// </summary>
    public class ObjectWithIndex {
        public IComparable value;
        public int index;
        public Guid guidIndex;
    };
    /// <summary>
    /// Despite the name, each Add appends at the end with no sorting and no locking, so entries
    /// stay in insertion order unless a caller sorts them.
    /// </summary>
    public class MySortedList : List<ObjectWithIndex> {
        public void Add(IComparable value, int index) {
            ObjectWithIndex item = new ObjectWithIndex();
            item.value = value;
            item.index = index;
            base.Add(item);
        }
        /// <summary>
        /// Guid-keyed counterpart of the int overload; index is left at 0.
        /// </summary>
        public void Add(IComparable value, Guid guidIndex)
        {
            ObjectWithIndex item = new ObjectWithIndex();
            item.value = value;
            item.guidIndex = guidIndex;
            base.Add(item);
        }
    };
    #endregion

}
