/*
 * Lists the validation modes as singleton instances: None (1), XSD (2) and DTD (3). Reader
 * settings use None as the default and reject DTD while DTDs are disallowed.
 */
namespace Intuit.Spc.Foundations.Primary.Xml
{
    using Intuit.Spc.Foundations.Portability;

    public class SpcfXmlValidationTypeEnum : SpcfIdentifierEnum
    {
        public static readonly SpcfXmlValidationTypeEnum DTD = new SpcfXmlValidationTypeEnum(3);
        public static readonly SpcfXmlValidationTypeEnum None = new SpcfXmlValidationTypeEnum(1);
        public static readonly SpcfXmlValidationTypeEnum XSD = new SpcfXmlValidationTypeEnum(2);

        private SpcfXmlValidationTypeEnum(int id) : base(id)
        {
        }
    }
}
