/*
 * Implements IDataSender over one TCP connection to a device address and port. GetInstance keeps a
 * single shared sender and replaces it when the address or port changes. ConnectAsync opens a
 * fresh connection with a 5 s limit. SendAndReceiveAsync drops stale bytes, writes the request,
 * then reads up to the expected length until the timeout. The listed network errors are logged and
 * end as false or as a shorter reply.
 */
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using System.Threading.Tasks;
using SharedProjectQuamemex.Helpers.FileHelpers;

namespace SharedProjectQuamemex.DataSenders
{
    public class TcpIpDataSender : IDataSender
    {
        /// <summary>
        /// The one shared sender; asking for another device closes the previous connection.
        /// </summary>
        private static TcpIpDataSender _instance;
        private readonly IPAddress _address;
        private readonly int _port;
        private TcpClient _client;

        private TcpIpDataSender(IPAddress address, int port)
        {
            _address = address;
            _port = port;
        }

        public static TcpIpDataSender GetInstance(IPAddress address, int port)
        {
            // Equals handles a null address on either side; the same address and port reuse the
            // instance and its open client.
            if (_instance == null || !Equals(_instance._address, address) || _instance._port != port)
            {
                // DisconnectAsync does its work synchronously and returns a completed task, so the
                // old client is already closed here.
                _instance?.DisconnectAsync();
                _instance = new TcpIpDataSender(address, port);
            }
            return _instance;
        }

        public async Task<bool> ConnectAsync()
        {
            // Any earlier client is closed first, so every connect starts on a new TcpClient.
            await DisconnectAsync();
            // A null address gives false and creates no client.
            if (_address == null)
            {
                return false;
            }

            _client = new TcpClient();
            try
            {
                var connect = _client.ConnectAsync(_address, _port);
                // Waits at most 5000 ms. A connect that failed also finishes and wins WhenAny
                // without throwing, so Connected decides the result.
                if (await Task.WhenAny(connect, Task.Delay(5000)) == connect && _client.Connected)
                {
                    return true;
                }
            }
            catch (SocketException e)
            {
                Logger.GetInstance().LogToFile(LogType.NETWORK_EXCEPTIONS_ONLY, e.Message);
            }
            // Every failed path ends here with _client null, so SendAndReceiveAsync then returns
            // an empty array.
            await DisconnectAsync();
            return false;
        }

        public Task DisconnectAsync()
        {
            _client?.Close();
            _client = null;
            return Task.CompletedTask;
        }

        public async Task<byte[]> SendAndReceiveAsync(byte[] request, int expectedLength, int timeoutMs)
        {
            var buffer = new byte[expectedLength];
            int count = 0;
            if (_client == null)
            {
                // Not connected: an empty array rather than null, because callers read Length.
                return new byte[0];
            }

            try
            {
                var stream = _client.GetStream();
                // Bytes left over from an earlier late reply would be read as this reply's start.
                while (_client.Available > 0)
                {
                    // Repeats because more bytes can arrive while reading; each pass reads what
                    // Available reports at that moment.
                    int late = stream.Read(new byte[_client.Available], 0, _client.Available);
                    Logger.GetInstance().LogToFile(LogType.NETWORK_EXCEPTIONS_ONLY, late + " late reply bytes dropped");
                }
                await stream.WriteAsync(request, 0, request.Length);
                // The token limits the whole read loop, not each read, and starts after the write:
                // with timeoutMs 1000, reading stops 1 s after the request was sent.
                using (var cts = new CancellationTokenSource(timeoutMs))
                {
                    while (count < expectedLength)
                    {
                        int read = await stream.ReadAsync(buffer, count, expectedLength - count, cts.Token);
                        // 0 means the peer closed the connection; the bytes already read are kept.
                        if (read == 0)
                        {
                            break;
                        }
                        count += read;
                    }
                }
            }
            catch (Exception e) when (e is OperationCanceledException || e is IOException || e is SocketException || e is ObjectDisposedException || e is InvalidOperationException)
            {
                // Cancellation by the timeout and a dropped or closed connection end here; count
                // still holds the bytes read before that.
                Logger.GetInstance().LogToFile(LogType.NETWORK_EXCEPTIONS_ONLY, e.Message);
            }
            // Only the received bytes: a full reply has expectedLength bytes, and a timeout after
            // 7 of 11 gives 7.
            return buffer.Take(count).ToArray();
        }
    }
}
