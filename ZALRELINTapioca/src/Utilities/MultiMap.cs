/*
 * Maps a key of four strings to a set of values, so one key can hold many distinct values. Tuple
 * keys compare by their four components, so equal strings reach the same set.
 */
using System;
using System.Collections.Generic;

namespace ZALRELIN.Tapioca.Utilities
{
    /// <summary>
    /// Коллекция, упрощающая работу со словарем, состоящим из hash-set'ов
    /// </summary>
    public class MultiMap<V>
    {
        private Dictionary<Tuple<string, string, string, string>, HashSet<V>> _dictionary =
            new Dictionary<Tuple<string, string, string, string>, HashSet<V>>();

        /// <summary>
        /// Добавляет значение в hash-set хранящийся по ключу.
        /// </summary>
        public void Add(Tuple<string, string, string, string> key, V value)
        {
            HashSet<V> values;
            // Adding a value already in the key's set changes nothing.
            if (_dictionary.TryGetValue(key, out values))
            {
                values.Add(value);
            }
            else
            {
                values = new HashSet<V>();
                values.Add(value);
                _dictionary[key] = values;
            }
        }

        public IEnumerable<Tuple<string, string, string, string>> Keys
        {
            get { return _dictionary.Keys; }
        }

        public HashSet<V> this[Tuple<string, string, string, string> key]
        {
            get
            {
                HashSet<V> values;
                // Reading a missing key creates and stores an empty set. A lookup alone therefore
                // adds the key to Keys, and later additions to the returned set stay in the map.
                if (!_dictionary.TryGetValue(key, out values))
                {
                    values = new HashSet<V>();
                    _dictionary[key] = values;
                }
                return values;
            }
            set { _dictionary[key] = value; }
        }
    }
}
