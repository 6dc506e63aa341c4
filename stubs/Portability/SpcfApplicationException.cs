// Replacement of SPC Foundations Portability, written for the SpcfForXml library (not the maker's code).
namespace Intuit.Spc.Foundations.Portability
{
    using System;

    public class SpcfApplicationException : Exception
    {
        public SpcfApplicationException(string message) : base(message)
        {
        }

        public SpcfApplicationException(Exception cause) : base(cause.Message, cause)
        {
        }
    }
}
