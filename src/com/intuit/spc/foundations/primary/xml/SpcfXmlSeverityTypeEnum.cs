/*
 * Defines two severity levels as singleton instances, Error with identifier 1 and Warning with 2.
 * The private constructor blocks any others.
 */
namespace Intuit.Spc.Foundations.Primary.Xml
{
    using Intuit.Spc.Foundations.Portability;

    public class SpcfXmlSeverityTypeEnum : SpcfIdentifierEnum
    {
        public static readonly SpcfXmlSeverityTypeEnum Error = new SpcfXmlSeverityTypeEnum(1);
        public static readonly SpcfXmlSeverityTypeEnum Warning = new SpcfXmlSeverityTypeEnum(2);

        private SpcfXmlSeverityTypeEnum(int id) : base(id)
        {
        }
    }
}
