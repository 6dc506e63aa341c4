using System;

namespace Intuit.Spc.Foundations.Primary.Xml
{
    /// <summary>
    /// Defines an interface for a method to handle validation events.
    /// </summary>
    public interface ISpcfXmlValidationHandler
    {
        /// <summary>
        /// The method to be used as the validation event handler,
        /// invoked while an XML document is being validated against an XSD Schema.
        /// </summary>
        /// <param name="severity"> The severity level of the validation event ( <see cref="SpcfXmlSeverityTypeEnum"/>).</param>
        /// <param name="message">A string that represents the message of the validation event.</param>
        /// <param name="exception">The exception raised while validating the XML document against the XSD Schema. May contain null.</param>
        void EventHandler(SpcfXmlSeverityTypeEnum severity, String message, SpcfXmlSchemaException exception);
    }
}
