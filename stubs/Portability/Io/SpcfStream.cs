// Replacement of SPC Foundations Portability, written for the SpcfForXml library (not the maker's code).
namespace Intuit.Spc.Foundations.Portability.Io
{
    public abstract class SpcfStream
    {
        // Reads up to len bytes into buf at off; returns how many, or -1 at the end.
        public abstract int Read(byte[] buf, int off, int len);
    }
}
