// Replacement of SPC Foundations Portability, written for the SpcfForXml library (not the maker's code).
namespace Intuit.Spc.Foundations.Portability.Io
{
    using System;

    public class SpcfIOException : SpcfApplicationException
    {
        public SpcfIOException(Exception cause) : base(cause)
        {
        }
    }
}
