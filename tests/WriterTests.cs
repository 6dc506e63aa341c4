/*
 * Writes through SpcfXmlWriter into a SpcfStringBuilder and compares the whole output string.
 * xUnit builds a new instance for each test, so each test starts with an empty builder and a fresh
 * writer. The tests cover the declaration and CRLF line ends, escaping, shortened empty elements,
 * indentation, reuse after WriteEndDocument, namespace declarations and generated prefixes, forced
 * declarations, other node kinds, and calls the writer refuses.
 */
namespace Intuit.Spc.Foundations.Primary.Xml.Tests
{
    using Intuit.Spc.Foundations.Portability;
    using Intuit.Spc.Foundations.Portability.Io;
    using System;
    using Xunit;

    public class WriterTests
    {
        /// <summary>
        /// Holds the writer's output; the tests read it back with ToString.
        /// </summary>
        private SpcfStringBuilder mOutput = SpcfFactory.Instance.CreateStringBuilder();
        private SpcfXmlWriter mWriter;

        public WriterTests()
        {
            this.mWriter = SpcfXmlWriter.CreateInstance(this.mOutput);
        }

        [Fact]
        public void WritesADocument()
        {
            this.mWriter.WriteStartDocument();
            this.mWriter.WriteStartElement("r");
            this.mWriter.WriteAttributeString("a", "x\"<'");
            this.mWriter.WriteElementString("e", "1 & 2 \"'");
            this.mWriter.WriteStartElement("empty");
            this.mWriter.WriteEndElement();
            this.mWriter.WriteRaw("<raw/>");
            this.mWriter.WriteEndDocument();
            // The declaration is followed by two CRLFs. Attribute values escape ", < and ', but
            // element text escapes only &. An element with no content is shortened to <empty/>,
            // and the WriteRaw text is copied unchanged. WriteEndDocument closes r and ends with a
            // CRLF.
            Assert.Equal("<?xml version=\"1.0\"?>\r\n\r\n"
                + "<r a=\"x&quot;&lt;&apos;\"><e>1 &amp; 2 \"'</e><empty/><raw/></r>\r\n", this.mOutput.ToString());
        }

        [Fact]
        public void IndentsOnlyWhenAsked()
        {
            this.mWriter.WriteStartElement("r");
            this.mWriter.WriteElementString("e", "v");
            this.mWriter.WriteEndElement();
            // Indentation is switched on partway through, so the first r is flat. The second r
            // uses CRLF and two spaces per level. Null text still gives <f/>.
            this.mWriter.Settings.Indented = true;
            this.mWriter.WriteStartElement("r");
            this.mWriter.WriteStartElement("e");
            this.mWriter.WriteElementString("f", null);
            this.mWriter.WriteEndElement();
            this.mWriter.WriteEndElement();
            Assert.Equal("<r><e>v</e></r><r>\r\n  <e>\r\n    <f/>\r\n  </e>\r\n</r>", this.mOutput.ToString());
        }

        [Fact]
        public void EndDocumentLeavesTheWriterReadyForAnother()
        {
            // The writer goes through a SpcfStringWriter instead of the builder itself.
            // WriteEndDocument closes both open elements, with b shortened to <b/>, and a second
            // declaration can follow. Empty text gives <c></c>, while null gives <f/>.
            SpcfXmlWriter writer = SpcfXmlWriter.CreateInstance(new SpcfStringWriter(this.mOutput));
            writer.WriteElementString("f", null);
            writer.WriteStartDocument("UTF-8", true);
            writer.WriteStartElement("a");
            writer.WriteStartElement("b");
            writer.WriteEndDocument();
            writer.WriteStartDocument();
            writer.WriteElementString("c", "");
            writer.WriteEndDocument();
            Assert.Equal("<f/><?xml version=\"1.0\" encoding=\"UTF-8\" standalone=\"yes\"?>\r\n\r\n<a><b/></a>\r\n"
                + "<?xml version=\"1.0\"?>\r\n\r\n<c></c>\r\n", this.mOutput.ToString());
        }

        [Fact]
        public void WritesNamespaces()
        {
            // The a prefix is declared once on root and not again on child. The unprefixed
            // attribute in urn:c gets a generated prefix __NS1 with its declaration on child. The
            // empty prefix declares a default namespace on d, which e inherits. After the first
            // root closes, the second root declares a again.
            this.mWriter.WriteStartElement("root", "urn:a", "a");
            this.mWriter.WriteStartElement("child", "urn:a", "a");
            this.mWriter.WriteAttributeString("c", "urn:c", null, "1");
            this.mWriter.WriteStartElement("d", "urn:d", "");
            this.mWriter.WriteStartElement("e", "urn:d", "");
            this.mWriter.WriteEndElement();
            this.mWriter.WriteEndElement();
            this.mWriter.WriteEndElement();
            this.mWriter.WriteEndElement();
            this.mWriter.WriteStartElement("root", "urn:a", "a");
            this.mWriter.WriteEndElement();
            Assert.Equal("<a:root xmlns:a=\"urn:a\"><a:child __NS1:c=\"1\" xmlns:__NS1=\"urn:c\">"
                + "<d xmlns=\"urn:d\"><e/></d></a:child></a:root>"
                + "<a:root xmlns:a=\"urn:a\"/>", this.mOutput.ToString());
        }

        [Fact]
        public void GeneratesAPrefixWhereTheOneAskedForIsTaken()
        {
            this.mWriter.WriteStartElement("r", "urn:a", "p");
            // p is already bound to urn:a on this element, so the attribute in urn:b gets __NS1
            // instead of p.
            this.mWriter.WriteAttributeString("b", "urn:b", "p", "1");
            this.mWriter.WriteEndElement();
            Assert.Equal("<p:r __NS1:b=\"1\" xmlns:p=\"urn:a\" xmlns:__NS1=\"urn:b\"/>", this.mOutput.ToString());
        }

        [Fact]
        public void ForcesDeclarationsOnTheRootElement()
        {
            // The declaration forced before the document lands on its root. The element that asks
            // for prefix g in urn:f is written with the declared f. ForceNSFragment then puts
            // xmlns:g on the next root, which is written without a declaration.
            this.mWriter.ForceNSDecl("urn:f", "f");
            this.mWriter.WriteStartDocument();
            this.mWriter.WriteStartElement("r");
            this.mWriter.WriteStartElement("e", "urn:f", "g");
            this.mWriter.WriteEndDocument();
            this.mWriter.ForceNSFragment("urn:g", "g");
            this.mWriter.WriteStartElement("r");
            this.mWriter.WriteEndElement();
            Assert.Equal("<?xml version=\"1.0\"?>\r\n\r\n<r xmlns:f=\"urn:f\"><f:e/></r>\r\n"
                + "<r xmlns:g=\"urn:g\"/>", this.mOutput.ToString());
        }

        [Fact]
        public void WritesOtherNodes()
        {
            // A DOCTYPE with only a system id gives SYSTEM "r.dtd" and a CRLF. A null comment
            // gives <!---->, and null instruction data leaves a trailing space, as in <?pi ?>.
            this.mWriter.WriteDocType("r", null, "r.dtd", null);
            this.mWriter.WriteComment("c");
            this.mWriter.WriteProcessingInstruction("pi", "d");
            this.mWriter.WriteStartElement("r");
            this.mWriter.WriteComment(null);
            this.mWriter.WriteWhitespace(" \t");
            this.mWriter.WriteProcessingInstruction("pi", null);
            this.mWriter.WriteEndElement();
            Assert.Equal("<!DOCTYPE r SYSTEM \"r.dtd\">\r\n<!--c--><?pi d?><r><!----> \t<?pi ?></r>", this.mOutput.ToString());
        }

        [Fact]
        public void RefusesInvalidXml()
        {
            // Each call below throws SpcfInvalidXmlException, and the test keeps using the same
            // writer afterwards. The refused calls are: an end tag with nothing open, a comment
            // containing --, the reserved target XML, non-whitespace passed as whitespace, ending
            // a document without a root, a second DOCTYPE, a DOCTYPE inside the root, an attribute
            // after text, and a second root.
            Assert.Throws<SpcfInvalidXmlException>(() => this.mWriter.WriteEndElement());
            Assert.Throws<SpcfInvalidXmlException>(() => this.mWriter.WriteComment("a--b"));
            Assert.Throws<SpcfInvalidXmlException>(() => this.mWriter.WriteProcessingInstruction("XML", "v"));
            Assert.Throws<SpcfInvalidXmlException>(() => this.mWriter.WriteWhitespace(" x"));
            this.mWriter.WriteStartDocument();
            Assert.Throws<SpcfInvalidXmlException>(() => this.mWriter.WriteEndDocument());
            this.mWriter.WriteDocType("r", null, null, null);
            Assert.Throws<SpcfInvalidXmlException>(() => this.mWriter.WriteDocType("r", null, null, null));
            this.mWriter.WriteStartElement("r");
            Assert.Throws<SpcfInvalidXmlException>(() => this.mWriter.WriteDocType("s", null, null, null));
            this.mWriter.WriteString("t");
            Assert.Throws<SpcfInvalidXmlException>(() => this.mWriter.WriteAttributeString("a", "v"));
            this.mWriter.WriteEndElement();
            Assert.Throws<SpcfInvalidXmlException>(() => this.mWriter.WriteStartElement("s"));
        }
    }
}
