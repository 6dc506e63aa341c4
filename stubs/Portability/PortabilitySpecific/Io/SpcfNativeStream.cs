// Replacement of SPC Foundations Portability, written for the SpcfForXml library (not the maker's code).
namespace Intuit.Spc.Foundations.PortabilitySpecific.Io
{
    using Intuit.Spc.Foundations.Portability.Io;
    using System;
    using System.IO;

    // A readable System.IO.Stream over a SpcfStream.
    public class SpcfNativeStream : Stream
    {
        private SpcfStream mInput;

        public SpcfNativeStream(SpcfStream input)
        {
            this.mInput = input;
        }

        public override int Read(byte[] buffer, int offset, int count)
        {
            int read = this.mInput.Read(buffer, offset, count);
            return read < 0 ? 0 : read;
        }

        public override bool CanRead
        {
            get { return true; }
        }

        public override bool CanSeek
        {
            get { return false; }
        }

        public override bool CanWrite
        {
            get { return false; }
        }

        public override long Length
        {
            get { throw new NotSupportedException(); }
        }

        public override long Position
        {
            get { throw new NotSupportedException(); }
            set { throw new NotSupportedException(); }
        }

        public override void Flush()
        {
        }

        public override long Seek(long offset, SeekOrigin origin)
        {
            throw new NotSupportedException();
        }

        public override void SetLength(long value)
        {
            throw new NotSupportedException();
        }

        public override void Write(byte[] buffer, int offset, int count)
        {
            throw new NotSupportedException();
        }
    }
}
