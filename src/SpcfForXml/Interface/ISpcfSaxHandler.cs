using Intuit.Spc.Foundations.Portability.Collections;

namespace Intuit.Spc.Foundations.Primary.Xml
{
    /// <summary>
    ///  Defines an interface that is suitable to be used as the operation
    ///  notifier handler when obtained from SpcFoundations' XML API.
    /// </summary>
    public interface ISpcfSaxHandler
    {
        // Receives notification at the start of document parsing.
        void StartDocument();

        // Receives notification at the end of document parsing.
        void EndDocument();

        // Receives notification at the start of a named XML element.
        void StartElement(string uri, string name, string qName, SpcfList<SpcfXmlAttribute> attributes);

        // Receives notification about the end of a named XML element.
        void EndElement(string uri, string name, string qName);

        // Receives notification of character data element value.
        void ElementValue(string val);

        // Receives notification of aprocessing instruction.
        void ProcessingInstruction(string target, string data);
    }
}
