using System.Collections.Generic;

namespace DataTable
{
    /// <summary>
    /// A map of at most Capacity entries that remembers the order of use: Add and Update make an
    /// entry the newest; Add past the capacity drops the oldest; GetFirst takes the oldest out.
    /// </summary>
    public class LRUCache<TKey, TValue>
    {
        private readonly int m_Capacity;
        private readonly Dictionary<TKey, LinkedListNode<KeyValuePair<TKey, TValue>>> m_Map = new Dictionary<TKey, LinkedListNode<KeyValuePair<TKey, TValue>>>();
        private readonly LinkedList<KeyValuePair<TKey, TValue>> m_Order = new LinkedList<KeyValuePair<TKey, TValue>>();

        public LRUCache(int capacity)
        {
            m_Capacity = capacity;
        }

        public int Count
        {
            get { return m_Map.Count; }
        }

        public bool ContainsKey(TKey key)
        {
            return m_Map.ContainsKey(key);
        }

        /// <summary>
        /// Adds or replaces the entry as the newest; drops the oldest when the cache is full.
        /// </summary>
        public void Add(TKey key, TValue value)
        {
            Remove(key);
            if (m_Capacity > 0 && m_Map.Count >= m_Capacity)
            {
                GetFirst();
            }
            m_Map[key] = m_Order.AddLast(new KeyValuePair<TKey, TValue>(key, value));
        }

        /// <summary>
        /// Replaces the value of a present key and makes it the newest; adds it otherwise.
        /// </summary>
        public void Update(TKey key, TValue value)
        {
            Add(key, value);
        }

        /// <summary>
        /// Takes the oldest entry out and returns its value (default when empty).
        /// </summary>
        public TValue GetFirst()
        {
            LinkedListNode<KeyValuePair<TKey, TValue>> first = m_Order.First;
            if (first == null)
            {
                return default(TValue);
            }
            m_Order.RemoveFirst();
            m_Map.Remove(first.Value.Key);
            return first.Value.Value;
        }

        public bool TryGetValue(TKey key, out TValue value)
        {
            LinkedListNode<KeyValuePair<TKey, TValue>> node;
            if (m_Map.TryGetValue(key, out node))
            {
                value = node.Value.Value;
                return true;
            }
            value = default(TValue);
            return false;
        }

        public void Remove(TKey key)
        {
            LinkedListNode<KeyValuePair<TKey, TValue>> node;
            if (m_Map.TryGetValue(key, out node))
            {
                m_Order.Remove(node);
                m_Map.Remove(key);
            }
        }

        public void Clear()
        {
            m_Map.Clear();
            m_Order.Clear();
        }
    }
}
