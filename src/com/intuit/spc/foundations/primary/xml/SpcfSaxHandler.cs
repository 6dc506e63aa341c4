/*
 * Defines an abstract base for event-driven parsing callbacks. Subclasses must handle document
 * start and end, element start and end, and element text. Processing instructions are ignored
 * unless overridden.
 */
namespace Intuit.Spc.Foundations.Primary.Xml
{
    using Intuit.Spc.Foundations.Portability.Collections;

    public abstract class SpcfSaxHandler : ISpcfSaxHandler
    {
        public SpcfSaxHandler()
        {
        }

        public abstract void EndDocument();
        public abstract void EndElement(string uri, string name, string qName);
        public abstract void ElementValue(string val);

        /// <summary>
        /// Does nothing by default, so subclasses that do not care about processing instructions
        /// need not override it.
        /// </summary>
        public virtual void ProcessingInstruction(string target, string data)
        {
        }

        public abstract void StartDocument();
        public abstract void StartElement(string uri, string name, string qName, SpcfList<SpcfXmlAttribute> attributes);
    }
}
