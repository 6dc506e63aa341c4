// Replacement of SPC Foundations Portability, written for the SpcfForXml library (not the maker's code).
namespace Intuit.Spc.Foundations.Portability.Collections
{
    using System.Collections.Generic;

    public class SpcfArrayList<T> : SpcfList<T>
    {
        private List<T> mItems = new List<T>();

        internal SpcfArrayList()
        {
        }

        public virtual void Add(T item)
        {
            this.mItems.Add(item);
        }

        public override int Size
        {
            get { return this.mItems.Count; }
        }

        public override T GetItem(int index)
        {
            return this.mItems[index];
        }
    }
}
