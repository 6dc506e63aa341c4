// Replacement of SPC Foundations Portability, written for the SpcfForXml library (not the maker's code).
namespace Intuit.Spc.Foundations.Portability.Collections
{
    using System.Collections.Generic;

    public class SpcfHashMap<K, V>
    {
        private Dictionary<K, V> mValues = new Dictionary<K, V>();
        // the keys in the order they were first added
        private SpcfArrayList<K> mKeys = new SpcfArrayList<K>();

        internal SpcfHashMap()
        {
        }

        public virtual void Add(K key, V val)
        {
            if (!this.mValues.ContainsKey(key))
            {
                this.mKeys.Add(key);
            }
            this.mValues[key] = val;
        }

        public virtual V GetItem(K key)
        {
            V val;
            this.mValues.TryGetValue(key, out val);
            return val;
        }

        public virtual SpcfList<K> KeyList
        {
            get { return this.mKeys; }
        }
    }
}
