/*
 * Declares the abstract XML writer, created by the factory through CreateInstance. It has one
 * write method per construct: document, element, attribute, text, comment, processing instruction,
 * doctype, raw text and whitespace. The string-builder overload wraps the builder in an
 * SpcfStringWriter, so output goes into that builder. Writer settings are exposed read-only, and
 * only indentation can be toggled from outside.
 */
namespace Intuit.Spc.Foundations.Primary.Xml
{
    using Intuit.Spc.Foundations.Portability;
    using Intuit.Spc.Foundations.Portability.Io;

    public abstract class SpcfXmlWriter
    {
        public static SpcfXmlWriter CreateInstance(SpcfWriter textWriter)
        {
            return SpcfXmlFactory.Instance.CreateXmlWriter(textWriter);
        }

        public static SpcfXmlWriter CreateInstance(SpcfStringBuilder spcfStringBuilder)
        {
            // Checked here because the builder is wrapped before the factory ever sees it.
            SpcfParamValidator.CheckIsNotNull(spcfStringBuilder, "spcfStringBuilder");
            return CreateInstance(new SpcfStringWriter(spcfStringBuilder));
        }

        public abstract void ForceNSDecl(string uri, string prefix);
        public abstract void ForceNSFragment(string uri, string prefix);

        protected SpcfXmlWriter()
        {
        }

        public abstract void WriteAttributeString(string name, string val);
        public abstract void WriteAttributeString(string name, string ns, string prefix, string val);
        public abstract void WriteComment(string text);
        public abstract void WriteDocType(string name, string pubid, string sysid, string subset);
        public abstract void WriteElementString(string name, string val);
        public abstract void WriteEndDocument();
        public abstract void WriteEndElement();
        public abstract void WriteProcessingInstruction(string name, string val);
        public abstract void WriteRaw(string val);
        public abstract void WriteStartDocument();
        public abstract void WriteStartDocument(string encoding, bool standalone);
        public abstract void WriteStartElement(string name);
        public abstract void WriteStartElement(string name, string ns, string prefix);
        public abstract void WriteString(string val);
        public abstract void WriteWhitespace(string ws);

        public abstract SpcfWriterSettings Settings { get; }

        /// <summary>
        /// Defaults are CRLF line ends, an indentation of 2 using the space character, a
        /// double-quote quote character, and indentation off. The constructor is protected, so only
        /// subclasses can create settings objects.
        /// </summary>
        public class SpcfWriterSettings
        {
            protected string mEndOfLine = "\r\n";
            protected char mIndentChar = ' ';
            protected int mIndentation = 2;
            protected bool mIndented;
            protected char mQuoteChar = '"';

            protected SpcfWriterSettings()
            {
            }

            public virtual bool Indented
            {
                get { return this.mIndented; }
                set { this.mIndented = value; }
            }
        }
    }
}
