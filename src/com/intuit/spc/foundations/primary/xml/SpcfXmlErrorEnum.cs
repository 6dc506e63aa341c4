/*
 * Defines a closed set of XML error categories as singleton instances over integer identifiers.
 * The private constructor stops callers from making new values, so each category is one shared
 * object.
 */
namespace Intuit.Spc.Foundations.Primary.Xml
{
    using Intuit.Spc.Foundations.Portability;

    public class SpcfXmlErrorEnum : SpcfIdentifierEnum
    {
        /// <summary>
        /// Identifiers do not follow declaration order: Mapping is 1 and SchemaValidation is 5.
        /// </summary>
        public static readonly SpcfXmlErrorEnum InstanceCreation = new SpcfXmlErrorEnum(4);
        public static readonly SpcfXmlErrorEnum InvalidXml = new SpcfXmlErrorEnum(3);
        public static readonly SpcfXmlErrorEnum Mapping = new SpcfXmlErrorEnum(1);
        public static readonly SpcfXmlErrorEnum SchemaValidation = new SpcfXmlErrorEnum(5);
        public static readonly SpcfXmlErrorEnum Serialization = new SpcfXmlErrorEnum(2);

        private SpcfXmlErrorEnum(int id) : base(id)
        {
        }
    }
}
