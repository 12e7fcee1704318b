/*
 * Implemented by messages whose reply is saved by an awaitable function that takes the reply
 * bytes.
 */
using System;
using System.Threading.Tasks;

namespace SharedProjectQuamemex.ComProtocolBase.MsgRsps
{
    public interface ISavingDataAsync
    {
        Func<byte[], Task> SaveAsyncFunction { get; }
    }
}
