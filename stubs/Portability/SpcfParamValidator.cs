// Replacement of SPC Foundations Portability, written for the SpcfForXml library (not the maker's code).
namespace Intuit.Spc.Foundations.Portability
{
    public class SpcfParamValidator
    {
        private SpcfParamValidator()
        {
        }

        public static void CheckIsNotNull(object param, string name)
        {
            if (param == null)
            {
                throw new SpcfIllegalArgumentException(name + " must not be null.");
            }
        }

        public static void CheckIsNotNullOrEmptyString(string param, string name)
        {
            CheckIsNotNull(param, name);
            if (param.Length == 0)
            {
                throw new SpcfIllegalArgumentException(name + " must not be empty.");
            }
        }

        public static void CheckArrayParams(char[] array, int off, int len)
        {
            CheckIsNotNull(array, "array");
            if (off < 0 || len < 0 || off + len > array.Length)
            {
                throw new SpcfIllegalArgumentException("offset " + off + " and length " + len + " are outside the array.");
            }
        }
    }
}
