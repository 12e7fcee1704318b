/*
 * Copies bytes into new arrays, either a slice of one source or two arrays joined in order.
 */
using System;

namespace SharedHelpers
{
    public static class ArrayHelper
    {
        public static byte[] GetSubArray(byte[] src, int start, int length)
        {
            var result = new byte[length];
            Array.Copy(src, start, result, 0, length);
            return result;
        }

        public static byte[] Concat(byte[] a, byte[] b)
        {
            var result = new byte[a.Length + b.Length];
            a.CopyTo(result, 0);
            // The bytes of b follow those of a, so {1, 2} and {3} give {1, 2, 3}.
            b.CopyTo(result, a.Length);
            return result;
        }
    }
}
