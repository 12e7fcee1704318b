/*
 * Adds no members to IDataSender; it only gives USB senders a type of their own.
 */
using SharedProjectQuamemex.DataSenders;

namespace SharedProjectQuamemex.ComProtocolBase
{
    public interface IUsbDataSender : IDataSender
    {
    }
}
