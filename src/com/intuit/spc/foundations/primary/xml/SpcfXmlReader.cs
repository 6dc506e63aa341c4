/*
 * Declares the abstract XML reader. The static CreateInstance overloads delegate to the singleton
 * SpcfXmlFactory. Settings carry the content handler and other options, and Parse runs with or
 * without an SpcfReader input. The constants name namespace-declaration attributes with the
 * prefixes idRef, objRef and Spcf.
 */
namespace Intuit.Spc.Foundations.Primary.Xml
{
    using Intuit.Spc.Foundations.Portability.Io;
    using System;

    public abstract class SpcfXmlReader
    {
        public const string NSDeclAttributeId = "xmlns:idRef";
        public const string NSDeclAttributeInjected = "xmlns:Spcf";
        public const string NSDeclAttributeObj = "xmlns:objRef";
        public const string NSDeclInjected = "Spcf";

        public static SpcfXmlReader CreateInstance()
        {
            // If SpcfXmlFactory.Instance is null, this call throws NullReferenceException.
            return SpcfXmlFactory.Instance.CreateXmlReader();
        }

        public static SpcfXmlReader CreateInstance(SpcfXmlReaderSettings settings)
        {
            return SpcfXmlFactory.Instance.CreateXmlReader(settings);
        }

        public static SpcfXmlReader CreateInstance(SpcfXmlReaderSettings settings, SpcfReader input)
        {
            return SpcfXmlFactory.Instance.CreateXmlReader(settings, input);
        }

        public SpcfXmlReader()
        {
        }

        public abstract void Parse();
        public abstract void Parse(SpcfReader input);
        [Obsolete]
        public abstract void PreserveWhitespaces(bool preserve);

        [Obsolete]
        public abstract SpcfSaxHandler ContentHandler { set; }
        public abstract SpcfXmlReaderSettings Settings { get; set; }
    }
}
