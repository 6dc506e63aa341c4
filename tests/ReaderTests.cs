/*
 * Runs SpcfXmlReader and SpcfXmlReaderCR over strings and turns whatever they report into lines of
 * text that the assertions compare. RecordingHandler records the SAX callbacks and
 * RecordingValidationHandler records validation events. MapResolver serves entity and schema text
 * from a dictionary and logs each id it is asked for, and FailingReader throws on every read. The
 * Parse helper puts the handler on the settings, builds a reader from them and parses one string.
 * The tests cover event order, whitespace, error exceptions, XSD and DTD validation, the
 * DisallowDTD conflict, resolver lookups, and the CR reader's line ends and refused settings.
 */
namespace Intuit.Spc.Foundations.Primary.Xml.Tests
{
    using Intuit.Spc.Foundations.Portability;
    using Intuit.Spc.Foundations.Portability.Collections;
    using Intuit.Spc.Foundations.Portability.Io;
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Text;
    using Xunit;

    public class ReaderTests
    {
        /// <summary>
        /// Declares one element r of type xs:int in namespace urn:t, so non-integer text inside r
        /// is a validation error.
        /// </summary>
        private const string Schema =
            "<xs:schema xmlns:xs='http://www.w3.org/2001/XMLSchema' targetNamespace='urn:t' elementFormDefault='qualified'>"
            + "<xs:element name='r' type='xs:int'/></xs:schema>";

        // Records each SAX event as a line of text.
        private class RecordingHandler : SpcfSaxHandler
        {
            internal List<string> mEvents = new List<string>();

            public override void StartDocument()
            {
                this.mEvents.Add("StartDocument");
            }

            public override void EndDocument()
            {
                this.mEvents.Add("EndDocument");
            }

            public override void StartElement(string uri, string name, string qName, SpcfList<SpcfXmlAttribute> attributes)
            {
                string text = "Start " + uri + " " + name + " " + qName;
                // The loop allows for a null attribute list. An attribute with no namespace shows
                // as an empty field, as in "[ a a=1]".
                for (int i = 0; attributes != null && i < attributes.Size; i++)
                {
                    SpcfXmlAttribute attribute = attributes.GetItem(i);
                    text += " [" + attribute.NamespaceUri + " " + attribute.Name + " " + attribute.QualifiedName + "=" + attribute.Value + "]";
                }
                this.mEvents.Add(text);
            }

            public override void EndElement(string uri, string name, string qName)
            {
                this.mEvents.Add("End " + qName);
            }

            public override void ElementValue(string val)
            {
                this.mEvents.Add("Value " + val);
            }

            public override void ProcessingInstruction(string target, string data)
            {
                this.mEvents.Add("PI " + target + " " + data);
            }
        }

        // Records each validation event as a line of text.
        private class RecordingValidationHandler : ISpcfXmlValidationHandler
        {
            internal List<string> mEvents = new List<string>();

            public void EventHandler(SpcfXmlSeverityTypeEnum severity, string message, SpcfXmlSchemaException exception)
            {
                // Every validation event must carry an exception; otherwise the test fails inside
                // the callback.
                Assert.NotNull(exception);
                this.mEvents.Add((severity == SpcfXmlSeverityTypeEnum.Error ? "Error: " : "Warning: ") + message);
            }
        }

        // Answers each id it knows with its text, and records what it was asked.
        private class MapResolver : ISpcfXmlResolver
        {
            internal Dictionary<string, string> mEntities = new Dictionary<string, string>();
            internal List<string> mAsked = new List<string>();

            /// <summary>
            /// publicId is ignored. An id missing from the dictionary makes the indexer throw
            /// KeyNotFoundException.
            /// </summary>
            public SpcfStream ResolveEntity(string entityId, string publicId)
            {
                this.mAsked.Add(entityId);
                // The resolver must return a byte stream, so the text is encoded as UTF-8 first.
                return new SpcfByteArrayInputStream(Encoding.UTF8.GetBytes(this.mEntities[entityId]));
            }
        }

        private class FailingReader : SpcfReader
        {
            public override int Read(char[] buf, int off, int len)
            {
                // Every read fails, which lets the test check that the reader lets the
                // SpcfIOException through.
                throw new SpcfIOException(new IOException("disk gone"));
            }
        }

        private static List<string> Parse(SpcfXmlReaderSettings settings, string xml)
        {
            RecordingHandler handler = new RecordingHandler();
            // The handler must be on the settings before CreateInstance, because the reader is
            // built from them.
            settings.ContentHandler = handler;
            SpcfXmlReader.CreateInstance(settings).Parse(new SpcfStringReader(xml));
            return handler.mEvents;
        }

        [Fact]
        public void ParsesIntoSaxEvents()
        {
            // The expected list shows several things. The processing instruction comes after
            // StartDocument. The xmlns:x declaration is not reported as an attribute, but
            // xmlns:objRef is, under the xmlns namespace and ahead of the others. x:b arrives with
            // &amp; decoded. Text made only of whitespace between elements produces no Value
            // event.
            List<string> events = Parse(new SpcfXmlReaderSettings(),
                "<?pi data?><r xmlns:x='urn:x' xmlns:objRef='urn:o' a='1' x:b='&amp;'>\n  <x:e>v &lt;</x:e>\n  <e/>\n</r>");
            Assert.Equal(new[] {
                "StartDocument",
                "PI pi data",
                "Start  r r [http://www.w3.org/2000/xmlns/ xmlns:objRef xmlns:objRef=urn:o] [ a a=1] [urn:x b x:b=&]",
                "Start urn:x e x:e",
                "Value v <",
                "End x:e",
                "Start  e e",
                "End e",
                "End r",
                "EndDocument" }, events);
        }

        [Fact]
        public void KeepsWhitespaceOnlyTextWhenPreserved()
        {
            RecordingHandler handler = new RecordingHandler();
            // Uses the older API, which warning 612 flags as obsolete: the input is given at
            // creation and the handler and whitespace option are set on the reader itself. After
            // that, Parse() takes no argument.
            SpcfXmlReader reader = SpcfXmlReader.CreateInstance(new SpcfXmlReaderSettings(), new SpcfStringReader("<r> <e/></r>"));
#pragma warning disable 612
            reader.ContentHandler = handler;
            reader.PreserveWhitespaces(true);
#pragma warning restore 612
            reader.Parse();
            // The single space between <r> and <e/> is reported as its own value: "Value "
            // followed by one space.
            Assert.Contains("Value  ", handler.mEvents);
        }

        [Fact]
        public void ReaderErrorsEndInTheirExceptions()
        {
            // A mismatched end tag throws SpcfInvalidXmlException. A failing input surfaces as the
            // reader's own SpcfIOException. Calling Parse() on a reader created without input
            // throws SpcfIllegalArgumentException.
            Assert.Throws<SpcfInvalidXmlException>(() => Parse(new SpcfXmlReaderSettings(), "<r><e></r>"));
            SpcfXmlReader reader = SpcfXmlReader.CreateInstance(new SpcfXmlReaderSettings());
            Assert.Throws<SpcfIOException>(() => reader.Parse(new FailingReader()));
            Assert.Throws<SpcfIllegalArgumentException>(() => reader.Parse());
        }

        [Fact]
        public void ReportsSchemaErrorsToTheValidationHandler()
        {
            // AddSchema takes a path, so the schema goes to a temp file. The second namespace is
            // pointed at a path that does not exist.
            string path = Path.GetTempFileName();
            File.WriteAllText(path, Schema);
            RecordingValidationHandler validation = new RecordingValidationHandler();
            SpcfXmlReaderSettings settings = new SpcfXmlReaderSettings();
            settings.ValidationType = SpcfXmlValidationTypeEnum.XSD;
            settings.ValidationHandler = validation;
            settings.AddSchema("urn:t", path);
            settings.AddSchema("urn:missing", path + ".missing");
            // Neither problem stops the parse; both go to the handler. The unloadable schema is
            // reported first, then the non-integer text 'x' inside r.
            Parse(settings, "<r xmlns='urn:t'>x</r>");
            File.Delete(path);
            Assert.Equal(2, validation.mEvents.Count);
            Assert.StartsWith("Error: Cannot load the schema for the namespace 'urn:missing'", validation.mEvents[0]);
            Assert.StartsWith("Error: ", validation.mEvents[1]);
            Assert.Contains("'x'", validation.mEvents[1]);
        }

        [Fact]
        public void ReportsDtdErrorsAndRefusesDtdWhenDisallowed()
        {
            // The DTD declares r as EMPTY, but r holds text, so DTD validation reports exactly one
            // error. With DisallowDTD set, the DOCTYPE alone makes the parse throw.
            string xml = "<!DOCTYPE r [<!ELEMENT r EMPTY>]><r>x</r>";
            RecordingValidationHandler validation = new RecordingValidationHandler();
            SpcfXmlReaderSettings settings = new SpcfXmlReaderSettings();
            settings.ValidationType = SpcfXmlValidationTypeEnum.DTD;
            settings.ValidationHandler = validation;
            Parse(settings, xml);
            Assert.Single(validation.mEvents);
            Assert.StartsWith("Error: ", validation.mEvents[0]);

            SpcfXmlReaderSettings disallowing = new SpcfXmlReaderSettings();
            disallowing.DisallowDTD = true;
            Assert.Throws<SpcfInvalidXmlException>(() => Parse(disallowing, xml));
        }

        [Fact]
        public void RefusesDtdValidationTogetherWithDisallowDtd()
        {
            SpcfXmlReaderSettings disallowing = new SpcfXmlReaderSettings();
            disallowing.DisallowDTD = true;
            // Setting the two options in either order throws, so one settings object never holds
            // both.
            Assert.Throws<SpcfIllegalStateException>(() => disallowing.ValidationType = SpcfXmlValidationTypeEnum.DTD);
            SpcfXmlReaderSettings validating = new SpcfXmlReaderSettings();
            validating.ValidationType = SpcfXmlValidationTypeEnum.DTD;
            Assert.Throws<SpcfIllegalStateException>(() => validating.DisallowDTD = true);
        }

        [Fact]
        public void AsksTheResolverForEntitiesAndSchemasAsWritten()
        {
            MapResolver resolver = new MapResolver();
            resolver.mEntities["e.txt"] = "from entity";
            resolver.mEntities["d.xsd"] = Schema;
            RecordingValidationHandler validation = new RecordingValidationHandler();
            SpcfXmlReaderSettings settings = new SpcfXmlReaderSettings();
            settings.XmlResolver = resolver;
            settings.ValidationType = SpcfXmlValidationTypeEnum.XSD;
            settings.ValidationHandler = validation;
            // The schema named in xsi:schemaLocation is requested before the entity, although the
            // DOCTYPE comes first in the text. Both ids arrive exactly as written. The entity text
            // replaces &e; and then fails validation as an int.
            List<string> events = Parse(settings, "<!DOCTYPE r [<!ENTITY e SYSTEM 'e.txt'>]>"
                + "<r xmlns='urn:t' xmlns:xsi='http://www.w3.org/2001/XMLSchema-instance' xsi:schemaLocation='urn:t d.xsd'>&e;</r>");
            Assert.Equal(new[] { "d.xsd", "e.txt" }, resolver.mAsked);
            Assert.Contains("Value from entity", events);
            Assert.Contains(validation.mEvents, e => e.StartsWith("Error: ") && e.Contains("'from entity'"));
        }

        [Fact]
        public void CRReaderKeepsLineEnds()
        {
            // The CR reader keeps the \r\n in element text, while the default reader turns it into
            // \n. Both readers expand e to x and report a, the line end, x and b as one value.
            string xml = "<!DOCTYPE r [<!ENTITY e 'x'>]><r>a\r\n&e;b</r>";
            RecordingHandler handler = new RecordingHandler();
            SpcfXmlReaderCRSettings settings = new SpcfXmlReaderCRSettings();
            settings.ContentHandler = handler;
            SpcfXmlReaderCR.CreateInstance(settings).Parse(new SpcfStringReader(xml));
            Assert.Contains("Value a\r\nxb", handler.mEvents);
            Assert.Contains("Value a\nxb", Parse(new SpcfXmlReaderSettings(), xml));
        }

        [Fact]
        public void CRReaderRefusesValidationResolverAndPlainSettings()
        {
            SpcfXmlReaderCRSettings settings = new SpcfXmlReaderCRSettings();
            // CR settings refuse a validation type, a validation handler, schemas and a resolver.
            // A CR reader also refuses plain settings.
            Assert.Throws<SpcfUnsupportedOperationException>(() => settings.ValidationType = SpcfXmlValidationTypeEnum.XSD);
            Assert.Throws<SpcfUnsupportedOperationException>(() => settings.ValidationHandler = new RecordingValidationHandler());
            Assert.Throws<SpcfUnsupportedOperationException>(() => settings.AddSchema("urn:t", "t.xsd"));
            Assert.Throws<SpcfUnsupportedOperationException>(() => settings.XmlResolver = new MapResolver());
            SpcfXmlReader reader = SpcfXmlReaderCR.CreateInstance(settings);
            Assert.Throws<SpcfUnsupportedOperationException>(() => reader.Settings = new SpcfXmlReaderSettings());
        }
    }
}
