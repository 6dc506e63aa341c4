/*
 * Exception that wraps an underlying cause under a schema-specific type.
 */
namespace Intuit.Spc.Foundations.Primary.Xml
{
    using Intuit.Spc.Foundations.Portability;
    using System;

    public class SpcfXmlSchemaException : SpcfApplicationException
    {
        public SpcfXmlSchemaException(Exception cause) : base(cause)
        {
        }
    }
}
