/*
 * Adds two extension methods: one takes the last characters of a string, the other mirrors the bit
 * order of a byte.
 */
namespace ExtensionMethods
{
    public static class MyExtensions
    {
        public static string Right(this string s, int length)
        {
            length = System.Math.Max(length, 0);
            if (s.Length > length)
            {
                return s.Substring(s.Length - length, length);
            }
            return s;
        }

        public static byte bitreverse(this byte x)
        {
            byte[] masktable = { 0x01, 0x02, 0x04, 0x08, 0x10, 0x20, 0x40, 0x80 };
            byte bitreverse = 0;
            // Bit ib is copied to bit 7-ib, so 0x03 becomes 0xC0.
            for (int ib = 0; ib < 8; ib++)
                if ((masktable[ib] & x) != 0)
                    bitreverse |= masktable[7 - ib];
            return bitreverse;
        }
    }
}
