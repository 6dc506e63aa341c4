// Replacement of SPC Foundations Portability, written for the SpcfForXml library (not the maker's code).
namespace Intuit.Spc.Foundations.Portability
{
    using System.Text;

    public class SpcfStringBuilder
    {
        private StringBuilder mBuilder = new StringBuilder();

        internal SpcfStringBuilder()
        {
        }

        public virtual void Append(string s)
        {
            this.mBuilder.Append(s);
        }

        public virtual void Append(char c)
        {
            this.mBuilder.Append(c);
        }

        public override string ToString()
        {
            return this.mBuilder.ToString();
        }
    }
}
