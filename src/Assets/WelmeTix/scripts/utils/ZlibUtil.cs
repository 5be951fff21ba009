/*
 * Compresses or inflates a whole byte array in memory with zlib by writing it through a
 * ZOutputStream into a MemoryStream, then rewinding and copying that stream into a new array.
 */
using System.IO;
using zlib;

public class ZlibUtil
{
    public static byte[] Compress(byte[] bytes)
    {
        using (MemoryStream ms = new MemoryStream())
        {
            // Passing level 9, the strongest setting, makes this stream deflate.
            ZOutputStream zs = new ZOutputStream(ms, 9);
            zs.Write(bytes, 0, bytes.Length);
            zs.finish();
            zs.Flush();
            ms.Position = 0L;
            byte[] result = new byte[ms.Length];
            ms.Read(result, 0, result.Length);
            return result;
        }
    }

    public static byte[] DeCompress(byte[] bytes)
    {
        using (MemoryStream ms = new MemoryStream())
        {
            // With no level given, this stream inflates its input instead.
            ZOutputStream zs = new ZOutputStream(ms);
            zs.Write(bytes, 0, bytes.Length);
            zs.Flush();
            ms.Position = 0L;
            byte[] result = new byte[ms.Length];
            ms.Read(result, 0, result.Length);
            return result;
        }
    }
}
