/*
 * Converts numbers to and from fixed-size byte arrays, with the asc flag choosing the byte order:
 * true puts the most significant byte first, and false puts the least significant byte first. The
 * getBytes writers and the getInt/getShort readers give asc the same meaning, so bytes written
 * with one flag read back correctly with the same flag. Floats are stored as an int holding the
 * value times 100, so only two decimal places survive a round trip.
 */
namespace Utils
{
	/// <summary>
	/// 数据类型转换工具
	/// </summary>
    public class TypeConvert
    {
        #region 方法
        public static byte[] getBytes(float s, bool asc)
        {
            // The cast truncates toward zero: 1.237f becomes 123.7 and then 123, which getFloat
            // turns back into 1.23.
            int s2 = (int)(s * 100);
            return getBytes(s2, asc);
        }

        public static float getFloat(byte[] buf, bool asc)
        {
            int i = getInt(buf, asc);
            float f = i;
            return f / 100f;
        }

        public static byte[] getBytes(short s, bool asc)
        {
            byte[] buf = new byte[2];
            int i;
            // Example: 0x1234 with asc true fills index 1 with 0x34 and then index 0 with 0x12,
            // giving {0x12, 0x34}; with asc false the result is {0x34, 0x12}.
            if (asc)
                for (i = buf.Length - 1; i >= 0; i--)
                {
                    buf[i] = (byte)(s & 0x00ff);
                    s >>= 8;
                }
            else
                for (i = 0; i < buf.Length; i++)
                {
                    buf[i] = (byte)(s & 0x00ff);
                    s >>= 8;
                }
            return buf;
        }

        /**
         * int到byte[]
         * @param s
         * @param asc
         * @return
         */
        public static byte[] getBytes(int s, bool asc)
        {
            byte[] buf = new byte[4];
            int i;
            if (asc)
                for (i = buf.Length - 1; i >= 0; i--)
                {
                    buf[i] = (byte)(s & 0x000000ff);
                    s >>= 8;
                }
            else
                for (i = 0; i < buf.Length; i++)
                {
                    buf[i] = (byte)(s & 0x000000ff);
                    s >>= 8;
                }
            return buf;
        }

        /**
         * long到byte[]
         * @param s
         * @param asc
         * @return
         */
        public static byte[] getBytes(long s, bool asc)
        {
            byte[] buf = new byte[8];
            int i;
            if (asc)
                for (i = buf.Length - 1; i >= 0; i--)
                {
                    buf[i] = (byte)(s & 0x00000000000000ff);
                    s >>= 8;
                }
            else
                for (i = 0; i < buf.Length; i++)
                {
                    buf[i] = (byte)(s & 0x00000000000000ff);
                    s >>= 8;
                }
            return buf;
        }

        /**
         * byte[]转short
         * @param buf
         * @param asc
         * @return
         */
        public static short getShort(byte[] buf, bool asc)
        {
            short r = 0;
            int i;
            // With asc false the loop starts at the last byte, so the first byte read ends up
            // least significant; with asc true the first byte in the array ends up most
            // significant.
            if (!asc)
                for (i = buf.Length - 1; i >= 0; i--)
                {
                    r <<= 8;
                    r |= (short)(buf[i] & 0x00ff);
                }
            else
                for (i = 0; i < buf.Length; i++)
                {
                    r <<= 8;
                    r |= (short)(buf[i] & 0x00ff);
                }
            return r;

        }

        /**
         * byte[]转int
         * @param buf
         * @param asc
         * @return
         */
        public static int getInt(byte[] buf, bool asc)
        {
            // Each step shifts the result left one byte and ORs in the next byte, so {0x00, 0x00,
            // 0x01, 0x02} with asc true gives 258. An empty buffer gives 0, and a buffer longer
            // than four bytes keeps only the last four bytes read.
            int r = 0;
            int i;
            if (!asc)
                for (i = buf.Length - 1; i >= 0; i--)
                {
                    r <<= 8;
                    r |= (buf[i] & 0x000000ff);
                }
            else
                for (i = 0; i < buf.Length; i++)
                {
                    r <<= 8;
                    r |= (buf[i] & 0x000000ff);
                }
            return r;

        }
        #endregion
    }
}
