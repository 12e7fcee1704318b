/*
 * Extension helpers for fixed-width strings, clamping doubles and reading an exception's message.
 */
using System;

namespace SharedHelpers.ExtensionMethods
{
    public static class SharedExtensions
    {
        /// <summary>
        /// Pads with padChar or cuts to exactly length characters; null counts as empty.
        /// </summary>
        public static string GetSubstringWithLength(this string s, int length, char padChar)
        {
            return (s ?? "").PadRight(length, padChar).Substring(0, length);
        }

        public static double GetValueInRange(this double v, double min, double max)
        {
            // When min is greater than max, Math.Min returns max, so 5 in [10, 0] gives 0.
            return Math.Min(Math.Max(v, min), max);
        }

        public static double GetValueInRange(this double v, double min, double max, out bool wasChanged)
        {
            var result = v.GetValueInRange(min, max);
            // True only when clamping altered v; 7 in [0, 5] returns 5 and sets true.
            wasChanged = result != v;
            return result;
        }

        public static string GetEnteredMsg(this Exception e)
        {
            // Only the outer exception's Message is returned, without any inner exception text.
            return e.Message;
        }
    }
}
