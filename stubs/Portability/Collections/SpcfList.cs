// Replacement of SPC Foundations Portability, written for the SpcfForXml library (not the maker's code).
namespace Intuit.Spc.Foundations.Portability.Collections
{
    public abstract class SpcfList<T>
    {
        public abstract int Size { get; }

        public abstract T GetItem(int index);

        public virtual ISpcfIterator<T> Iterator
        {
            get { return new SpcfListIterator(this); }
        }

        private class SpcfListIterator : ISpcfIterator<T>
        {
            private SpcfList<T> mList;
            private int mIndex;

            internal SpcfListIterator(SpcfList<T> list)
            {
                this.mList = list;
            }

            public bool HasNext()
            {
                return this.mIndex < this.mList.Size;
            }

            public T Next()
            {
                return this.mList.GetItem(this.mIndex++);
            }
        }
    }
}
