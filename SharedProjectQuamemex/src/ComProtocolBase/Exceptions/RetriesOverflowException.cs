/*
 * Exception carrying only a message string; nothing else is added.
 */
using System;

namespace SharedProjectQuamemex.ComProtocolBase.Exceptions
{
    public class RetriesOverflowException : Exception
    {
        public RetriesOverflowException(string message) : base(message)
        {
        }
    }
}
