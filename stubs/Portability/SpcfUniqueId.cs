// Replacement of SPC Foundations Portability, written for the SpcfForXml library (not the maker's code).
namespace Intuit.Spc.Foundations.Portability
{
    public class SpcfUniqueId
    {
        private string mId;

        private SpcfUniqueId(string id)
        {
            this.mId = id;
        }

        public static SpcfUniqueId CreateInstance(string id)
        {
            SpcfParamValidator.CheckIsNotNullOrEmptyString(id, "id");
            return new SpcfUniqueId(id);
        }

        public override string ToString()
        {
            return this.mId;
        }
    }
}
