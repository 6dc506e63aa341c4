/*
 * Parses an XML file with the event-driven reader and rebuilds it through an indented writer, so
 * the printed text is the same document re-indented. Main wires the pieces in order: the writer
 * targets a string builder, the handler wraps the writer, and the settings carry the handler into
 * the reader. The builder is printed only after Parse returns, and element nesting in the output
 * follows the order of the start and end events.
 */
namespace Intuit.Spc.Foundations.Primary.Xml.Example
{
    using Intuit.Spc.Foundations.Portability;
    using Intuit.Spc.Foundations.Portability.Collections;
    using Intuit.Spc.Foundations.Portability.Io;
    using Intuit.Spc.Foundations.Primary.Xml;
    using System;
    using System.IO;

    // Reads the XML file named on the command line and prints it re-indented.
    public class Program
    {
        public static void Main(string[] args)
        {
            SpcfStringBuilder output = SpcfFactory.Instance.CreateStringBuilder();
            SpcfXmlReaderSettings settings = new SpcfXmlReaderSettings();
            // The handler must be on the settings before CreateInstance, since the reader is built
            // from them.
            settings.ContentHandler = new RewritingHandler(SpcfXmlWriter.CreateInstance(output));
            SpcfXmlReader reader = SpcfXmlReader.CreateInstance(settings);
            reader.Parse(new SpcfStringReader(File.ReadAllText(args[0])));
            Console.Write(output.ToString());
        }

        // Writes each event it receives back through an indented writer.
        private class RewritingHandler : SpcfSaxHandler
        {
            private SpcfXmlWriter mWriter;

            internal RewritingHandler(SpcfXmlWriter writer)
            {
                this.mWriter = writer;
                // Indentation is switched on before the reader sends any event, so it applies to
                // everything written.
                this.mWriter.Settings.Indented = true;
            }

            public override void StartDocument()
            {
                this.mWriter.WriteStartDocument();
            }

            public override void EndDocument()
            {
                this.mWriter.WriteEndDocument();
            }

            public override void StartElement(string uri, string name, string qName, SpcfList<SpcfXmlAttribute> attributes)
            {
                // A namespaced element is written with its local name, its URI and the prefix
                // taken from the qualified name.
                if (uri.Length > 0)
                {
                    this.mWriter.WriteStartElement(name, uri, Prefix(qName));
                }
                else
                {
                    this.mWriter.WriteStartElement(name);
                }
                for (int i = 0; attributes != null && i < attributes.Size; i++)
                {
                    SpcfXmlAttribute attribute = attributes.GetItem(i);
                    // Only prefixed namespaced attributes, whose local name differs from the
                    // qualified name, are written with their namespace; the rest keep their
                    // qualified name as is.
                    if (attribute.NamespaceUri.Length > 0 && attribute.Name != attribute.QualifiedName)
                    {
                        this.mWriter.WriteAttributeString(attribute.Name, attribute.NamespaceUri, Prefix(attribute.QualifiedName), attribute.Value);
                    }
                    else
                    {
                        this.mWriter.WriteAttributeString(attribute.QualifiedName, attribute.Value);
                    }
                }
            }

            public override void EndElement(string uri, string name, string qName)
            {
                // The writer closes the element it opened most recently, so the arguments are not
                // needed.
                this.mWriter.WriteEndElement();
            }

            public override void ElementValue(string val)
            {
                this.mWriter.WriteString(val);
            }

            public override void ProcessingInstruction(string target, string data)
            {
                this.mWriter.WriteProcessingInstruction(target, data);
            }

            private static string Prefix(string qName)
            {
                // The prefix is the text before the first colon: "ns:item" gives "ns", while
                // "item" gives "".
                int colon = qName.IndexOf(':');
                return colon < 0 ? "" : qName.Substring(0, colon);
            }
        }
    }
}
