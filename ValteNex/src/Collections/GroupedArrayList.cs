/*
 * Maps each key to a list of values, so one key can hold many values, including duplicates. Add
 * creates the list for a new key on first use and appends to it afterwards. Lookups and value
 * searches read through the same dictionary, and value searches visit every key's list in turn.
 */
using System;
using System.Collections;
using System.Collections.Generic;

namespace ValteNex.Collections {
    public class GroupedArrayList<TKey, TValue> {

        #region private property

        /// <summary>
        /// Every key present has a list. Add never stores an empty list, though Remove(key, value)
        /// can leave one empty.
        /// </summary>
        private Dictionary<TKey, IList<TValue>> data;

        #endregion

        #region public properties

        /// <summary>
        /// Reading a missing key throws KeyNotFoundException. Setting replaces the whole list for
        /// the key, or adds the key.
        /// </summary>
        public virtual IList<TValue> this[TKey key] {
            get { return data[key]; }
            set { data[key] = value; }
        }

        /// <summary>
        /// Retrives all keys in the array.
        /// </summary>
        public virtual Dictionary<TKey, IList<TValue>>.KeyCollection Keys {
            get { return data.Keys; }
        }

        #endregion

        #region constructor/destructor

        public GroupedArrayList() {
            this.data = new Dictionary<TKey, IList<TValue>>();
        }

        #endregion

        #region public methods

        /// <summary>
        /// An existing key's list is taken out and added back under the same key with the new value
        /// appended. A new key gets a fresh List.
        /// </summary>
        public virtual void Add(TKey key, TValue value) {
            IList<TValue> list = null;
            if (this.data.ContainsKey(key)) {
                list = this.data[key];
                this.data.Remove(key);
            }
            else {
                list = new List<TValue>();
            }
            list.Add(value);
            this.data.Add(key, list);
        }

        /// <summary>
        /// Removes a key and all its values.
        /// </summary>
        /// <param name="key">the key to remove</param>
        public virtual void Remove(TKey key) {
            this.data.Remove(key);
        }

        /// <summary>
        /// Throws KeyNotFoundException if the key is absent. Removes only the first equal value and
        /// keeps the key even if its list becomes empty.
        /// </summary>
        public virtual void Remove(TKey key, TValue value) {
            IList<TValue> list = this.data[key];
            list.Remove(value);
        }

        /// <summary>
        /// Returns the key if it exist or not.
        /// </summary>
        /// <param name="key">the key to check</param>
        /// <returns>true if exist, false if not</returns>
        public virtual bool Contains(TKey key) {
            return this.data.ContainsKey(key);
        }

        public virtual bool Contains(TKey key, TValue value) {
            if (!this.data.ContainsKey(key)) return false;

            IList<TValue> list = this.data[key];
            return list.Contains(value);
        }

        public virtual bool ContainsValue(TValue value) {
            foreach (TKey key in this.data.Keys) {
                IList<TValue> list = this.data[key];
                if (list.Contains(value)) return true;
            }
            return false;

        }

        /// <summary>
        /// Returns an empty list, not null, when no list holds the value.
        /// </summary>
        public virtual IList<TKey> GetKeys(TValue value) {
            IList<TKey> keys = new List<TKey>();

            foreach (TKey key in this.data.Keys) {
                IList<TValue> list = this.data[key];
                if (list.Contains(value)) keys.Add(key);
            }
            return keys;
        }

        /// <summary>
        /// Removes all references to all objects.
        /// </summary>
        public virtual void Clear() {
            this.data.Clear();
        }

        #endregion

    }
}
