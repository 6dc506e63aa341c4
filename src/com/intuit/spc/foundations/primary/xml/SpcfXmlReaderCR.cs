/*
 * Adds a reader subtype whose static CreateInstance overloads call the factory's CR creation
 * methods instead of the plain reader ones. The parameterless overload uses new to hide the base
 * version.
 */
namespace Intuit.Spc.Foundations.Primary.Xml
{
    using Intuit.Spc.Foundations.Portability;

    public abstract class SpcfXmlReaderCR : SpcfXmlReader
    {
        public new static SpcfXmlReader CreateInstance()
        {
            return SpcfXmlFactory.Instance.CreateXmlReaderCR();
        }

        public static SpcfXmlReader CreateInstance(SpcfXmlReaderCRSettings settings)
        {
            return SpcfXmlFactory.Instance.CreateXmlReaderCR(settings);
        }

        public SpcfXmlReaderCR()
        {
        }
    }
}
