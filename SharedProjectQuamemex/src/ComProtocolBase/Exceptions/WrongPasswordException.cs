/*
 * Exception carrying only a message; nothing else is added.
 */
using System;

namespace SharedProjectQuamemex.ComProtocolBase.Exceptions
{
    public class WrongPasswordException : Exception
    {
        public WrongPasswordException(string message) : base(message)
        {
        }
    }
}
