// Replacement of SPC Foundations Portability, written for the SpcfForXml library (not the maker's code).
namespace Intuit.Spc.Foundations.Portability
{
    using System;

    public class SpcfIllegalArgumentException : ArgumentException
    {
        public SpcfIllegalArgumentException(string message) : base(message)
        {
        }
    }
}
