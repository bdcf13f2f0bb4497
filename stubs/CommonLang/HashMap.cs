// Stand-in for CommonLang's HashMap<K,V> (the maker's utility library); a Dictionary with Java-style accessors.
using System.Collections.Generic;

namespace CommonLang
{
    /// <summary>
    /// A Dictionary whose Get returns default(V) for a missing key and whose Put replaces.
    /// </summary>
    public partial class HashMap<K, V> : Dictionary<K, V>
    {
        public HashMap()
        {
        }

        public HashMap(IDictionary<K, V> src) : base(src)
        {
        }

        /// <summary>The value of key, or default(V) when key is absent (or null).</summary>
        public V Get(K key)
        {
            V value;
            if (key != null && TryGetValue(key, out value))
            {
                return value;
            }
            return default(V);
        }

        /// <summary>Sets key to value and returns the value it held before (default when new).</summary>
        public V Put(K key, V value)
        {
            V old;
            TryGetValue(key, out old);
            this[key] = value;
            return old;
        }

        /// <summary>Removes key and returns the value it held (default when absent).</summary>
        public V RemoveByKey(K key)
        {
            V old;
            if (key != null && TryGetValue(key, out old))
            {
                Remove(key);
                return old;
            }
            return default(V);
        }
    }
}
