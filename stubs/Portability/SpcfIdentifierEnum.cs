// Replacement of SPC Foundations Portability, written for the SpcfForXml library (not the maker's code).
namespace Intuit.Spc.Foundations.Portability
{
    public abstract class SpcfIdentifierEnum
    {
        protected readonly int mId;

        protected SpcfIdentifierEnum(int id)
        {
            this.mId = id;
        }
    }
}
