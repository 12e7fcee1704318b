/*
 * Implemented by messages whose reply is saved synchronously from its bytes; constant, counter and
 * clock reads use it.
 */
using System;

namespace SharedProjectQuamemex.ComProtocolBase.MsgRsps
{
    public interface ISavingDataSync
    {
        Action<byte[]> SaveAction { get; }
    }
}
