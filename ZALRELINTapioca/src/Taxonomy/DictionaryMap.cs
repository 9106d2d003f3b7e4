/*
 * Groups values under string keys, keeping one list per key and creating that list the first time
 * a key is added or read.
 */
namespace ZALRELIN.Tapioca.Taxonomy
{
    using System.Collections.Generic;

    public class DictionaryMap<V>
    {
        public void Add(string key, V value)
        {
            List<V> valueList;
            // An existing list grows in place; otherwise a one-item list is stored, so adding two
            // values under "a" gives a two-item list.
            if (_dictionary.TryGetValue(key, out valueList))
            {
                valueList.Add(value);
            }
            else
            {
                valueList = new List<V>();
                valueList.Add(value);
                _dictionary[key] = valueList;
            }
        }

        public IEnumerable<string> Keys
        {
            get
            {
                return _dictionary.Keys;
            }
        }

        public List<V> this[string key]
        {
            get
            {
                List<V> valueList;
                // Reading a missing key stores and returns an empty list, so that key then appears
                // in Keys.
                if (!_dictionary.TryGetValue(key, out valueList))
                {
                    valueList = new List<V>();
                    _dictionary[key] = valueList;
                }

                return valueList;
            }

            set
            {
                // Replaces the whole list for the key instead of appending to it.
                _dictionary[key] = value;
            }
        }
        private Dictionary<string, List<V>> _dictionary = new Dictionary<string, List<V>>();
    }
}
