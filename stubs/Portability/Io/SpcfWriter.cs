// Replacement of SPC Foundations Portability, written for the SpcfForXml library (not the maker's code).
namespace Intuit.Spc.Foundations.Portability.Io
{
    public abstract class SpcfWriter
    {
        public abstract void Write(string s);

        public abstract void Write(char c);
    }
}
