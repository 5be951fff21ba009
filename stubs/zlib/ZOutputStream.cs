// Stands in for zlib.NET's ZOutputStream, over System.IO.Compression.ZLibStream.
using System;
using System.IO;
using System.IO.Compression;

namespace zlib
{
    /// Written bytes go to the wrapped stream deflated (level given) or inflated (no level); finish ends the stream.
    public class ZOutputStream : Stream
    {
        readonly Stream output;
        readonly ZLibStream deflater;
        readonly MemoryStream compressed;
        bool finished;

        public ZOutputStream(Stream output)
        {
            this.output = output;
            compressed = new MemoryStream();
        }

        public ZOutputStream(Stream output, int level)
        {
            this.output = output;
            // zlib's levels 1 to 9 collapse into three settings here: 1 to 5 give Fastest, 6 to 8
            // and negatives give Optimal, and 9 or more give SmallestSize.
            CompressionLevel l = level == 0 ? CompressionLevel.NoCompression
                : level < 0 || level >= 6 ? (level >= 9 ? CompressionLevel.SmallestSize : CompressionLevel.Optimal)
                : CompressionLevel.Fastest;
            deflater = new ZLibStream(output, l, true);
        }

        public override void Write(byte[] buffer, int offset, int count)
        {
            if (finished) throw new IOException("zlib stream already finished");
            if (deflater != null) deflater.Write(buffer, offset, count);
            else compressed.Write(buffer, offset, count);
        }

        public virtual void finish()
        {
            if (finished) return;
            finished = true;
            if (deflater != null)
            {
                deflater.Dispose();
            }
            else
            {
                compressed.Position = 0;
                using (ZLibStream inflater = new ZLibStream(compressed, CompressionMode.Decompress))
                    inflater.CopyTo(output);
            }
            output.Flush();
        }

        /// <summary>
        /// Flushing finishes the stream, so no bytes can be written after it.
        /// </summary>
        public override void Flush() { finish(); }

        public override void Close()
        {
            finish();
            base.Close();
        }

        public override bool CanRead { get { return false; } }
        public override bool CanSeek { get { return false; } }
        public override bool CanWrite { get { return !finished; } }
        public override long Length { get { throw new NotSupportedException(); } }
        public override long Position { get { throw new NotSupportedException(); } set { throw new NotSupportedException(); } }
        public override int Read(byte[] buffer, int offset, int count) { throw new NotSupportedException(); }
        public override long Seek(long offset, SeekOrigin origin) { throw new NotSupportedException(); }
        public override void SetLength(long value) { throw new NotSupportedException(); }
    }
}
