// Replacement of SPC Foundations Portability, written for the SpcfForXml library (not the maker's code).
namespace Intuit.Spc.Foundations.Portability.Collections
{
    public interface ISpcfIterator<T>
    {
        bool HasNext();

        T Next();
    }
}
