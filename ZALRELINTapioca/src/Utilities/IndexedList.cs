using System;
using System.Collections.Generic;
using System.Linq;

namespace ZALRELIN.Tapioca.Utilities
{
    /// <summary>
    /// Индексированный список с доступом по идентификаторам элементов. Служит в качестве обертки для списка на случай, если когда-то его придется реализовать таким образом.
    /// </summary>
    public class IndexedList<T> : IList<T> where T : IIndexable
    {
        //основная коллекция со ссылками на элементы индексированного списка
        private readonly List<T> _mainCollectionById;

        //основной список элементов, добавленных по имени
        private readonly List<T> _mainCollectionByName;

        //индексированная коллекция со ссылками из той же основной коллекции
        private readonly Dictionary<int, T> _indexedCollectionById;

        //индексированный список по имени
        private readonly Dictionary<int, T> _indexedCollectionByName;

        // Коллекция с доступом по строковому имени (если была создана)
        private StringNameLookupCollection<T> _namedCollection;

        private object _SyncRoot = new object();

        public IndexedList()
        {
            _indexedCollectionById = new Dictionary<int, T>();
            _indexedCollectionByName = new Dictionary<int, T>();
            _mainCollectionById = new List<T>();
            _mainCollectionByName = new List<T>();
            InitNamedCollection();
        }

        /// <summary>
        /// Ids and names must be unique, because Dictionary.Add throws ArgumentException on a
        /// duplicate. This fills both the id and the name collections, but not the string-name
        /// lookup.
        /// </summary>
        public IndexedList(List<T> list)
            : this()
        {
            foreach (var item in list)
            {
                _indexedCollectionById.Add(item.IdIndexable, item);
                _mainCollectionById.Add(item);
                _indexedCollectionByName.Add(item.NameIndexable, item);
                _mainCollectionByName.Add(item);
            }
        }

        // Добавить коллекцию с доступом по строковому имени элементов (если это возможно)
        private void InitNamedCollection()
        {
            // If creating the lookup throws, string-name access stays off and GetByStringName
            // throws InvalidOperationException.
            try
            {
                _namedCollection = new StringNameLookupCollection<T>();
            }
            catch
            {
                // Наверно, список содержит элементы типа, не поддерживающего доступ по строковым идентификаторам
                _namedCollection = null;
            }
        }

        // интерфейсные функции для индексированного списка
        public int IndexOf(T item)
        {
            lock (_SyncRoot)
                return _mainCollectionById.IndexOf(item);
        }


        public void Insert(int index, T item)
        {
            // A duplicate id throws here, while Add silently ignores it.
            if (_indexedCollectionById.ContainsKey(item.IdIndexable))
            {
                throw new ArgumentException(
                    String.Format("Item with key '{0}' already exists.", item.IdIndexable));
            }

            //при вставке в середину индексированной коллекции перероиндексация не происходит
            lock (_SyncRoot)
            {
                // Inserting shifts later positions. Ids and the dictionary keys stay as they were.
                _mainCollectionById.Insert(index, item);
                _indexedCollectionById.Add(item.IdIndexable, item);

                if (_namedCollection != null)
                {
                    _namedCollection.Add(item);
                }
            }
        }

        public void RemoveAt(int index)
        {
            // An index out of range throws before the lock is taken. Only the id collections are
            // changed; the name collections keep the item.
            T itemToDelete = _mainCollectionById[index];

            lock (_SyncRoot)
            {
                _mainCollectionById.Remove(itemToDelete);
                _indexedCollectionById.Remove(itemToDelete.IdIndexable);
            }

            if (_namedCollection != null)
            {
                _namedCollection.Remove(itemToDelete);
            }
        }

        // Установить значение типа T. будь осторожен, ключ идентификации меняется, если в T устанавливаемый ключ отличается
        public T this[int index]
        {
            get
            {
                T itemOld = _mainCollectionById[index];

                return itemOld;
            }
            set
            {
                T itemOld = _mainCollectionById[index];

                lock (_SyncRoot)
                {
                    //если id и не изменился, то не нужно заниматься чисткой, если же id изменился, то и список по id нужно исправить
                    if (itemOld.IdIndexable == value.IdIndexable)
                    {
                        // Same id, so the value is replaced at the same position.
                        _mainCollectionById[index] = value;
                        _indexedCollectionById[value.IdIndexable] = value;
                    }
                    else
                    {
                        if (_indexedCollectionById.ContainsKey(value.IdIndexable))
                        {
                            throw new ArgumentException(
                                String.Format("Item with key '{0}' already exists.", value.IdIndexable));
                        }
                            // Different id, so the old item is removed and the new one is appended
                            // at the end. After that, index no longer holds the new value.
                            _mainCollectionById.Remove(itemOld);
                            _mainCollectionById.Add(value);
                            _indexedCollectionById.Remove(itemOld.IdIndexable);
                            _indexedCollectionById.Add(value.IdIndexable, value);

                    }
                }

                if (_namedCollection != null)
                {
                    _namedCollection.Remove(itemOld);
                    _namedCollection.Add(value);
                }
            }
        }

        /// <summary>
        /// The argument is the item's NameIndexable key, not a position.
        /// </summary>
        public T GetItemByName(int index)
        {
            return _indexedCollectionByName[index];
        }

        /// <summary>
        /// Returns the internal list itself. Changes made through it bypass the id dictionary.
        /// </summary>
        public List<T> GetList()
        {
            return _mainCollectionById;
        }

        // интерфейсные функции ICollection<T>

        // добавить значение в коллекцию. значения, id которых уже содержится в коллекции, не добавляются
        public void Add(T item)
        {
            // A duplicate id is skipped without error. The check runs outside the lock.
            if (_indexedCollectionById.ContainsKey(item.IdIndexable))
            {
                return;
            }

            lock (_SyncRoot)
            {
                _mainCollectionById.Add(item);
                _indexedCollectionById.Add(item.IdIndexable, item);
            }

            if (_namedCollection != null)
            {
                _namedCollection.Add(item);
            }
        }

        public void AddById(T item)
        {
            if (_indexedCollectionById.ContainsKey(item.IdIndexable))
            {
                return;
            }

            lock (_SyncRoot)
            {
                _mainCollectionById.Add(item);
                _indexedCollectionById.Add(item.IdIndexable, item);
            }

            if (_namedCollection != null)
            {
                _namedCollection.Add(item);
            }
        }

        // добавить значение с идентификацией по имени. значения, имя которых уже содержится в коллекции, не добавляются
        public void AddByName(T item)
        {
            // Duplicate names are skipped. The item is not added to the id collections, so Count
            // and enumeration do not include it.
            if (_indexedCollectionByName.ContainsKey(item.NameIndexable))
            {
                return;
            }

            lock (_SyncRoot)
            {
                _mainCollectionByName.Add(item);
                _indexedCollectionByName.Add(item.NameIndexable, item);
            }

            if (_namedCollection != null)
            {
                _namedCollection.Add(item);
            }
        }

        // очищает значения коллекции
        public void Clear()
        {
            // The string-name lookup is recreated afterwards rather than cleared.
            lock (_SyncRoot)
            {
                _mainCollectionById.Clear();
                _indexedCollectionById.Clear();
                _mainCollectionByName.Clear();
                _indexedCollectionByName.Clear();
            }

            // Пересоздать коллекцию
            InitNamedCollection();
        }

        // Проверить по значению - хеш id содержит такое значение
        public bool Contains(T item)
        {
            // Membership is by id only, so a different object with the same id counts as
            // contained.
            lock (_SyncRoot)
                return _indexedCollectionById.ContainsKey(item.IdIndexable);
        }

        //Проверить по id - что в коллекции есть такой элемент
        public bool ContainsKey(int key)
        {
            lock (_SyncRoot)
                return _indexedCollectionById.ContainsKey(key);
        }

        public bool ContainsKeyById(int key)
        {
            lock (_SyncRoot)
                return _indexedCollectionById.ContainsKey(key);
        }

        public bool ContainsKeyByName(int key)
        {
            lock (_SyncRoot)
                return _indexedCollectionByName.ContainsKey(key);
        }

        // Копировать значения в переданный массив
        public void CopyTo(T[] array, int arrayIndex)
        {
            lock (_SyncRoot)
                _mainCollectionById.CopyTo(array, arrayIndex);
        }


        // Количество элементов в коллекции
        public int Count
        {
            get
            {
                lock (_SyncRoot)
                    return _mainCollectionById.Count();
            }
        }

        // Коллекция доступна для изменения
        public bool IsReadOnly
        {
            get { return false; }
        }

        // Удалить элемент из основного списка и из содержащего ключ
        public bool Remove(T item)
        {
            lock (_SyncRoot)
            {
                // The && short-circuits: if the list does not hold the item, the dictionary is
                // left untouched.
                bool removed = _mainCollectionById.Remove(item) && _indexedCollectionById.Remove(item.IdIndexable);

                if (removed && _namedCollection != null)
                {
                    _namedCollection.Remove(item);
                }

                return removed;
            }
        }

        #region 3 интерфейса - ICollection, IList, IEnumerable

        /// <summary>
        /// Enumeration runs without the lock. Changing the list while enumerating throws
        /// InvalidOperationException.
        /// </summary>
        public IEnumerator<T> GetEnumerator()
        {
            return _mainCollectionById.GetEnumerator();
        }

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        #endregion

        //возвращает элемент по его строковому имени
        public T GetByStringName(string name)
        {
            if (_namedCollection == null)
            {
                throw new InvalidOperationException("Элементы списка не поддерживают поиск по строковому идентификатору");
            }
            return _namedCollection[name];
        }

        //проверяет, поддерживает ли список типа T доступ по строковому имени элемента
        public bool StringNameLookupAvailable()
        {
            return _namedCollection != null;
        }
    }
}
