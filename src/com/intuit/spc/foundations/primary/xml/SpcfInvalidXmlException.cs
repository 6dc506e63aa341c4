/*
 * Exception for input rejected as invalid XML, built from either a message or an underlying cause.
 */
namespace Intuit.Spc.Foundations.Primary.Xml
{
    using Intuit.Spc.Foundations.Portability;
    using System;

    public class SpcfInvalidXmlException : SpcfApplicationException
    {
        public SpcfInvalidXmlException(string message) : base(message)
        {
        }

        public SpcfInvalidXmlException(Exception cause) : base(cause)
        {
        }
    }
}
