/*
 * Exception carrying only a message; nothing else is added.
 */
using System;

namespace SharedProjectQuamemex.ComProtocolBase.Exceptions
{
    public class NotEndIfErrorException : Exception
    {
        public NotEndIfErrorException(string message) : base(message)
        {
        }
    }
}
