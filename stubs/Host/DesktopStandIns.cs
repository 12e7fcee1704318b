// Stand-ins for a desktop head's platform services: the USB link to the controller (here a
// loopback TCP connection to stubs/Pt41Device) and the file dialogs (answers are settings).
using System;
using System.IO;
using System.Net;
using System.Threading.Tasks;
using SharedProjectQuamemex.ComProtocolBase;
using SharedProjectQuamemex.DataSenders;
using SharedProjectQuamemex.Helpers;

namespace Host
{
    public class UsbDataSenderStandIn : IUsbDataSender
    {
        private readonly int _port;
        private TcpIpDataSender _link;

        public UsbDataSenderStandIn(int port)
        {
            _port = port;
        }

        public Task<bool> ConnectAsync()
        {
            _link = TcpIpDataSender.GetInstance(IPAddress.Loopback, _port);
            return _link.ConnectAsync();
        }

        public Task DisconnectAsync()
        {
            return _link?.DisconnectAsync() ?? Task.CompletedTask;
        }

        public Task<byte[]> SendAndReceiveAsync(byte[] request, int expectedLength, int timeoutMs)
        {
            return _link?.SendAndReceiveAsync(request, expectedLength, timeoutMs) ?? Task.FromResult(new byte[0]);
        }
    }

    public class FileDialogStandIn : IFileDialogService
    {
        /// <summary>Setting: the file the user picks to open; null means the user cancels.</summary>
        public string FileToOpen { get; set; }

        /// <summary>Setting: the folder the user saves into, under the suggested name.</summary>
        public string SaveFolder { get; set; } = Environment.CurrentDirectory;

        public Task<string> PickFileToOpen()
        {
            return Task.FromResult(FileToOpen);
        }

        public Task<string> PickFileToSave(string suggestedFileName)
        {
            return Task.FromResult(Path.Combine(SaveFolder, suggestedFileName));
        }
    }
}
