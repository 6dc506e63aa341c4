// Replacement of SPC Foundations Portability, written for the SpcfForXml library (not the maker's code).
namespace Intuit.Spc.Foundations.Portability.Io
{
    using System;

    public class SpcfStringReader : SpcfReader
    {
        private string mText;
        private int mPosition;

        public SpcfStringReader(string text)
        {
            SpcfParamValidator.CheckIsNotNull(text, "text");
            this.mText = text;
        }

        public override int Read(char[] buf, int off, int len)
        {
            SpcfParamValidator.CheckArrayParams(buf, off, len);
            if (this.mPosition >= this.mText.Length)
            {
                return -1;
            }
            int count = Math.Min(len, this.mText.Length - this.mPosition);
            this.mText.CopyTo(this.mPosition, buf, off, count);
            this.mPosition += count;
            return count;
        }
    }
}
