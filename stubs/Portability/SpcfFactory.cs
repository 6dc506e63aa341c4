// Replacement of SPC Foundations Portability, written for the SpcfForXml library (not the maker's code).
namespace Intuit.Spc.Foundations.Portability
{
    using Intuit.Spc.Foundations.Portability.Collections;

    public class SpcfFactory
    {
        private static readonly SpcfFactory sInstance = new SpcfFactory();

        protected SpcfFactory()
        {
        }

        public static SpcfFactory Instance
        {
            get { return sInstance; }
        }

        public virtual SpcfStringBuilder CreateStringBuilder()
        {
            return new SpcfStringBuilder();
        }

        public virtual SpcfArrayList<T> CreateArrayList<T>()
        {
            return new SpcfArrayList<T>();
        }

        public virtual SpcfStack<T> CreateStack<T>()
        {
            return new SpcfStack<T>();
        }

        public virtual SpcfHashMap<K, V> CreateHashMap<K, V>()
        {
            return new SpcfHashMap<K, V>();
        }
    }
}
