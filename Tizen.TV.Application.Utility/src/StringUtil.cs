/*
 * Changes the case of strings while touching only the ASCII letters A–Z and a–z, so the result
 * never depends on the current culture and non-ASCII characters pass through unchanged. The
 * extension methods forward to the public static methods, which build the result one character at
 * a time through private per-character helpers.
 */
using System.Text;

namespace Tizen.TV.Application.Utility
{
    public static class StringUtil
    {
        public static string ToAsciiLower(this string s)
        {
            return ToLowerAsciiInvariant(s);
        }

        public static string ToAsciiUpper(this string s)
        {
            return ToUpperAsciiInvariant(s);
        }

        public static string ToLowerAsciiInvariant(string s)
        {
            // Empty input returns string.Empty without allocating a builder; null input throws
            // when Length is read.
            if (s.Length == 0)
            {
                return string.Empty;
            }

            StringBuilder sb = new StringBuilder(s.Length);
            foreach (char c in s)
            {
                sb.Append(ToLowerAsciiInvariant(c));
            }

            return sb.ToString();
        }

        private static char ToLowerAsciiInvariant(char c)
        {
            // Subtracting 'A' and casting to uint turns characters below 'A' into huge values, so
            // one comparison checks the range 'A'..'Z'. For example, '@' gives -1, which becomes
            // 0xFFFFFFFF and fails the test.
            if ((uint)(c - 'A') <= ('Z' - 'A'))
            {
                // ASCII upper and lower case differ only in bit 0x20, so setting it maps 'A'
                // (0x41) to 'a' (0x61).
                c = (char)(c | 0x20);
            }
            return c;
        }

        public static string ToUpperAsciiInvariant(string s)
        {
            if (s.Length == 0)
            {
                return string.Empty;
            }

            StringBuilder sb = new StringBuilder(s.Length);
            foreach (char c in s)
            {
                sb.Append(ToUpperAsciiInvariant(c));
            }

            return sb.ToString();
        }

        private static char ToUpperAsciiInvariant(char c)
        {
            // Uses the same single unsigned comparison, with 'a'..'z' as the range.
            if ((uint)(c - 'a') <= ('z' - 'a'))
            {
                // Clearing bit 0x20 maps 'a' (0x61) to 'A' (0x41).
                c = (char)(c & ~0x20);
            }
            return c;
        }
    }
}
