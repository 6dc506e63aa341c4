// Replacement of SPC Foundations Portability, written for the SpcfForXml library (not the maker's code).
namespace Intuit.Spc.Foundations.Portability
{
    using System;

    public class SpcfArgumentOutOfRangeException : ArgumentOutOfRangeException
    {
        public SpcfArgumentOutOfRangeException(string name, object val) : base(name, val, name + " is out of range.")
        {
        }
    }
}
