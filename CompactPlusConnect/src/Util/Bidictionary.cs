/*
 * Keeps a one-to-one map between keys and values in two dictionaries, so lookups work in both
 * directions. Every insertion writes to both, and Dictionary.Add throws on a duplicate key or
 * value.
 */
using System.Collections.Generic;

namespace CompactPlusConnect.Util
{
    public class Bidictionary<T,V>
    {
        private readonly Dictionary<T, V> forward;
        private readonly Dictionary<V, T> reverse;

        public Bidictionary()
        {
            this.forward = new Dictionary<T, V>();
            this.reverse = new Dictionary<V, T>();
        }

        public Bidictionary(Dictionary<T, V> source)
        {
            this.forward = new Dictionary<T, V>();
            this.reverse = new Dictionary<V, T>();

            foreach (KeyValuePair<T, V> item in source)
            {
                this.forward.Add(item.Key, item.Value);
                this.reverse.Add(item.Value, item.Key);
            }
        }

        /// <summary>
        /// Extra entries go only into the reverse map, so several values can lead back to one key,
        /// while GetValue still returns that key's single source value. An extra value that already
        /// appears in source throws.
        /// </summary>
        public Bidictionary(Dictionary<T, V> source, Dictionary<V, T> extendedReverseDictionary)
        {
            this.forward = new Dictionary<T, V>();
            this.reverse = new Dictionary<V, T>();

            foreach (KeyValuePair<T, V> item in source)
            {
                this.forward.Add(item.Key, item.Value);
                this.reverse.Add(item.Value, item.Key);
            }
            foreach (KeyValuePair<V, T> item in extendedReverseDictionary)
            {
                this.reverse.Add(item.Key, item.Value);
            }
        }

        /// <summary>
        /// Throws KeyNotFoundException for an unknown key; GetKey does the same for an unknown
        /// value.
        /// </summary>
        public V GetValue(T key)
        {
            return this.forward[key];
        }

        public T GetKey(V value)
        {
            return this.reverse[value];
        }

        public void Add(T key, V value)
        {
            this.forward.Add(key, value);
            this.reverse.Add(value, key);
        }
    }
}
