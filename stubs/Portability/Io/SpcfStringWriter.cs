// Replacement of SPC Foundations Portability, written for the SpcfForXml library (not the maker's code).
namespace Intuit.Spc.Foundations.Portability.Io
{
    public class SpcfStringWriter : SpcfWriter
    {
        private SpcfStringBuilder mBuilder;

        public SpcfStringWriter(SpcfStringBuilder builder)
        {
            SpcfParamValidator.CheckIsNotNull(builder, "builder");
            this.mBuilder = builder;
        }

        public override void Write(string s)
        {
            this.mBuilder.Append(s);
        }

        public override void Write(char c)
        {
            this.mBuilder.Append(c);
        }
    }
}
