// Stand-in for lz4net's LZ4Stream (namespace LZ4). Its only caller, FileDataConnection, is never
// constructed and hands the stream to BinaryFormatter, which .NET 10 does not run; so no codec is
// included: reading or writing throws NotSupportedException. Members the game calls only.
using System;
using System.IO;

namespace LZ4
{
    public enum LZ4StreamMode { Compress, Decompress }

    [Flags]
    public enum LZ4StreamFlags { None = 0 }

    public class LZ4Stream : Stream
    {
        readonly Stream m_Inner;
        readonly LZ4StreamMode m_Mode;

        public LZ4Stream(Stream innerStream, LZ4StreamMode compressionMode, LZ4StreamFlags compressionFlags, int blockSize)
        {
            m_Inner = innerStream;
            m_Mode = compressionMode;
        }

        public override bool CanRead { get { return m_Mode == LZ4StreamMode.Decompress; } }
        public override bool CanSeek { get { return false; } }
        public override bool CanWrite { get { return m_Mode == LZ4StreamMode.Compress; } }
        public override long Length { get { throw new NotSupportedException(); } }
        public override long Position { get { throw new NotSupportedException(); } set { throw new NotSupportedException(); } }
        public override void Flush() { }
        public override int Read(byte[] buffer, int offset, int count) { throw new NotSupportedException("LZ4 codec is not part of this build"); }
        public override void Write(byte[] buffer, int offset, int count) { throw new NotSupportedException("LZ4 codec is not part of this build"); }
        public override long Seek(long offset, SeekOrigin origin) { throw new NotSupportedException(); }
        public override void SetLength(long value) { throw new NotSupportedException(); }

        protected override void Dispose(bool disposing)
        {
            if (disposing) m_Inner.Dispose();
            base.Dispose(disposing);
        }
    }
}
