/*
 * Compares two sequences element by element with default equality; two nulls count as equal, one
 * null as unequal.
 */
using System.Collections.Generic;
using System.Linq;

namespace SharedHelpers
{
    public static class EnumerableComparer
    {
        public static bool IsEqual<T>(IEnumerable<T> a, IEnumerable<T> b)
        {
            if (a == null || b == null)
            {
                return a == null && b == null;
            }
            return a.SequenceEqual(b);
        }
    }
}
