// Replacement of SPC Foundations Portability, written for the SpcfForXml library (not the maker's code).
namespace Intuit.Spc.Foundations.Portability.Collections
{
    using System.Collections.Generic;

    public class SpcfStack<T>
    {
        private Stack<T> mItems = new Stack<T>();

        internal SpcfStack()
        {
        }

        public virtual void Push(T item)
        {
            this.mItems.Push(item);
        }

        public virtual T Pop()
        {
            return this.mItems.Pop();
        }

        public virtual T Peek()
        {
            return this.mItems.Peek();
        }

        public virtual bool Empty()
        {
            return this.mItems.Count == 0;
        }
    }
}
