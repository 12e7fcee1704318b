using System.Threading.Tasks;

namespace SharedProjectQuamemex.DataSenders
{
    public interface IDataSender
    {
        Task<bool> ConnectAsync();

        Task DisconnectAsync();

        // Writes the request, then returns what was read until expectedLength bytes arrived or timeoutMs passed
        // (fewer bytes, or none, on timeout or a lost link; never null).
        Task<byte[]> SendAndReceiveAsync(byte[] request, int expectedLength, int timeoutMs);
    }
}
