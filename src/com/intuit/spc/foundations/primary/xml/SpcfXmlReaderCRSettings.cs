/*
 * Narrows reader settings for a reader with no validation or resolver support. Getters report null
 * or None. AddSchema and the handler and resolver setters always throw
 * SpcfUnsupportedOperationException. The ValidationType setter throws for anything but None.
 */
namespace Intuit.Spc.Foundations.Primary.Xml
{
    using Intuit.Spc.Foundations.Portability;
    using Intuit.Spc.Foundations.Portability.Collections;

    public class SpcfXmlReaderCRSettings : SpcfXmlReaderSettings
    {
        public SpcfXmlReaderCRSettings()
        {
        }

        public override void AddSchema(string ns, string uri)
        {
            throw new SpcfUnsupportedOperationException("SpcfXmlReaderCR does not support validation");
        }

        public override ISpcfXmlValidationHandler ValidationHandler
        {
            get { return null; }
            set { throw new SpcfUnsupportedOperationException("SpcfXmlReaderCR does not support validation"); }
        }

        public override SpcfXmlValidationTypeEnum ValidationType
        {
            get { return SpcfXmlValidationTypeEnum.None; }
            set
            {
                // Setting None is accepted, so code that turns validation off generically keeps
                // working. The value is not stored, because the getter always returns None.
                if (value != SpcfXmlValidationTypeEnum.None)
                {
                    throw new SpcfUnsupportedOperationException("SpcfXmlReaderCR does not support validation");
                }
            }
        }

        public override ISpcfXmlResolver XmlResolver
        {
            get { return null; }
            // Throws even when the value is null, so callers cannot reset the resolver through
            // this property.
            set { throw new SpcfUnsupportedOperationException("SpcfXmlReaderCR does not support XmlResolver"); }
        }

        /// <summary>
        /// Returns null rather than the list built by the base constructor, so callers iterating
        /// schemas must check for null. SchemaNamespaces below does the same.
        /// </summary>
        public override SpcfArrayList<string> SchemaUris
        {
            get { return null; }
        }

        public override SpcfArrayList<string> SchemaNamespaces
        {
            get { return null; }
        }
    }
}
