// Stands in for the PT41 controller's network link: a TCP server on 127.0.0.1 that answers the app's frames.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;

namespace Pt41Device
{
    public class Controller
    {
        private TcpListener _listener;
        private TcpClient _client;
        private Thread _thread;
        private volatile bool _running;

        public Controller(DeviceMemory memory = null)
        {
            Memory = memory ?? new DeviceMemory();
            Handler = new FrameHandler(Memory);
        }

        public DeviceMemory Memory { get; }

        public FrameHandler Handler { get; }

        public int Port { get; private set; }

        // Prints each request and reply in hex.
        public bool Verbose { get; set; }

        public void Start(int port)
        {
            _listener = new TcpListener(IPAddress.Loopback, port);
            _listener.Start();
            Port = ((IPEndPoint)_listener.LocalEndpoint).Port;
            // The converter's port constant (7) starts as the port it is reached at.
            Memory.Converter.Constants[7] = new byte[] { (byte)(Port >> 8), (byte)Port, 0, 0 };
            _running = true;
            _thread = new Thread(AcceptLoop) { IsBackground = true, Name = "Pt41Device" };
            _thread.Start();
        }

        public void Stop()
        {
            _running = false;
            _listener?.Stop();
            _client?.Close();
            _thread?.Join(2000);
        }

        private void AcceptLoop()
        {
            while (_running)
            {
                try
                {
                    _client = _listener.AcceptTcpClient();
                    Serve(_client);
                }
                catch (Exception e) when (e is SocketException || e is IOException || e is ObjectDisposedException || e is InvalidOperationException)
                {
                }
                finally
                {
                    _client?.Close();
                }
            }
        }

        // Clients are served one after another. A frame ends where an 11- or 39-byte run has a valid footer;
        // bytes that form no frame (or stay incomplete for 300 ms) get the wrong-data answer.
        private void Serve(TcpClient client)
        {
            var socket = client.Client;
            var stream = client.GetStream();
            var buffer = new List<byte>();
            var chunk = new byte[1024];
            while (_running)
            {
                if (buffer.Count > 0 && !socket.Poll(300000, SelectMode.SelectRead))
                {
                    Send(stream, buffer.ToArray(), Handler.WrongDataReply());
                    buffer.Clear();
                    continue;
                }
                int read = stream.Read(chunk, 0, chunk.Length);
                if (read == 0)
                {
                    return;
                }
                buffer.AddRange(new ArraySegment<byte>(chunk, 0, read));
                while (true)
                {
                    int length = buffer.Count >= 11 && FrameHandler.HasValidFooter(buffer, 11) ? 11
                        : buffer.Count >= 39 && FrameHandler.HasValidFooter(buffer, 39) ? 39 : 0;
                    if (length == 0 && buffer.Count >= 39)
                    {
                        Send(stream, buffer.ToArray(), Handler.WrongDataReply());
                        buffer.Clear();
                    }
                    if (length == 0)
                    {
                        break;
                    }
                    byte[] frame = buffer.GetRange(0, length).ToArray();
                    buffer.RemoveRange(0, length);
                    Send(stream, frame, Handler.Handle(frame));
                }
            }
        }

        private void Send(Stream stream, byte[] request, byte[] reply)
        {
            if (Verbose)
            {
                Console.WriteLine("<- " + Convert.ToHexString(request) + "  -> " + Convert.ToHexString(reply));
            }
            stream.Write(reply, 0, reply.Length);
        }
    }
}
