// Replacement of SPC Foundations Portability, written for the SpcfForXml library (not the maker's code).
namespace Intuit.Spc.Foundations.Portability.Io
{
    using System;

    public class SpcfByteArrayInputStream : SpcfStream
    {
        private byte[] mBytes;
        private int mPosition;

        public SpcfByteArrayInputStream(byte[] bytes)
        {
            SpcfParamValidator.CheckIsNotNull(bytes, "bytes");
            this.mBytes = bytes;
        }

        public override int Read(byte[] buf, int off, int len)
        {
            if (this.mPosition >= this.mBytes.Length)
            {
                return -1;
            }
            int count = Math.Min(len, this.mBytes.Length - this.mPosition);
            Array.Copy(this.mBytes, this.mPosition, buf, off, count);
            this.mPosition += count;
            return count;
        }
    }
}
